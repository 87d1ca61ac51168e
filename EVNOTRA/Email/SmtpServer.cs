using System;

namespace EVNOTRA.Email
{

    public sealed class SmtpServer
    {

        /// <summary>
        /// These initializers are overwritten by the chained constructor, which every constructor
        /// reaches. The defaults that take effect are the ones passed in the this(...) calls.
        /// </summary>
        private string hostName = "127.0.0.1";
        private int port = 25;
        private string username = string.Empty;
        private string password = string.Empty;

        public SmtpServer() : this("127.0.0.1", 25, string.Empty, string.Empty) 
        {}   
        
        public SmtpServer(string hostName) : this(hostName, 25, string.Empty, string.Empty)
        {}

        public SmtpServer(string hostName, int port) : this(hostName, port,  string.Empty, string.Empty)
        {}

        public SmtpServer(string hostName, string username, string password): this(hostName, 25, username, password)
        {}

        /// <summary>
        /// SmtpServer构造函数
        /// </summary>
        /// <param name="hostName">SMTP服务器的主机名或IP地址</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        public SmtpServer(string hostName, int port, string username, string password) 
        {
            // Assigns the arguments directly with no null check. Unlike the property setters, this
            // stores a null host name, user name or password as is.
            this.hostName = hostName;
            this.port = port;
            this.username = username;
            this.password = password;
        }

        public string HostName 
        {
            get 
            { 
                return this.hostName; 
            }
            set 
            {
                // Rejects null with ArgumentNullException, while an empty string is accepted.
                if (value != null)
                {
                    this.hostName = value; 
                }
                else 
                {
                    throw new ArgumentNullException(); 
                }
            }
        }

        public int Port 
        {
            get 
            { 
                return this.port; 
            }
            set 
            {
                // Accepts any int, including zero or negative values, because no range check is
                // made.
                this.port = value;
            }
        }

        public string UserName 
        {
            get 
            {
                return this.username; 
            }
            set 
            {
                if (value != null)
                {
                    this.username = value; 
                }
                else 
                {
                    throw new ArgumentNullException(); 
                }
            }
        }

        public string Password 
        {
            get 
            { 
                return this.password; 
            }
            set 
            {
                if (value != null)
                {
                    this.password = value; 
                }
                else 
                {
                    throw new ArgumentNullException(); 
                }
            }
        }
    }
}

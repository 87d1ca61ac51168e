/*
 * Groups the numbered log-type codes under a class named Enum, so callers refer to them as
 * Enum.LogType; the class itself holds no state.
 */
using System;

namespace EVNOTRA.Log
{
    /// <summary>
    /// 系统日志类型枚举
    /// </summary>
    public class Enum
    {
        public Enum()
        {
        }
        public enum LogType
        {
            用户登陆 = 1,
            用户登陆后台 = 2,
            用户注册 = 3,
            用户安全退出 = 4,
            用户修改密码 = 5,
            用户修改个人基本资料 = 6,
            后台录入用户 = 7,
            网站用户注册 = 8,
            网站用户登陆 = 8
        }

    }
}

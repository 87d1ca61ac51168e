/*
 * Wraps System.Messaging to send objects to a queue, read or purge all of its messages, and create
 * a queue that is missing. Sending creates the queue on demand and uses an XmlMessageFormatter.
 * Reading sets the formatter for string bodies and does not create the queue.
 */
using System;

using System.Collections;
using System.Messaging;

namespace EVNOTRA.MSMQ
{
    public class MSMQ
    {
        public static void SendMSMQ(string MSMQPath, object msg)
        {

            // GetMessageQueue makes sure the queue exists before it is opened.
            MessageQueue mq = GetMessageQueue(MSMQPath);
            mq.Send(msg);
        }
        /// <summary>
        /// 获取一个消息队列
        /// </summary>
        /// <param name="MSMQPath"></param>
        /// <returns></returns>
        private static MessageQueue GetMessageQueue(string MSMQPath)
        {
            EnsureQueueExists(MSMQPath);
            MessageQueue mq = new MessageQueue(MSMQPath);
            mq.Formatter = new XmlMessageFormatter();
            return mq;
        }
        /// <summary>
        /// 读取某消息队列的全部消息
        /// </summary>
        /// <param name="QueuePath"></param>
        /// <returns></returns>
        public static ArrayList GetMessage(string QueuePath)
        {
            MessageQueue mq = new MessageQueue(QueuePath, false);
            mq.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });
            // GetAllMessages copies the current messages without removing them; RemoveMessage
            // clears them.
            System.Messaging.Message[] msgs = mq.GetAllMessages();

            mq.Close();
            ArrayList list = new ArrayList();
            foreach (System.Messaging.Message m in msgs)
            {
                list.Add(m.Body);
            }

            return list;
        }
        /// <summary>
        /// 检查某消息队列是否存在，如果队列不存在则创建
        /// </summary>
        /// <param name="MSMQPath"></param>
        public static void EnsureQueueExists(string MSMQPath)
        {
            //queue not exists, then create
            if (!MessageQueue.Exists(MSMQPath))
            {
                // A newly created queue grants Everyone permission to write messages.
                if (!MessageQueue.Exists(MSMQPath))
                {
                    MessageQueue.Create(MSMQPath);
                    MessageQueue mq = new MessageQueue(MSMQPath);

                    mq.SetPermissions("Everyone", MessageQueueAccessRights.WriteMessage);
                }
            }
        }
        /// <summary>
        /// 清空某消息队列的全部消息
        /// </summary>
        /// <param name="QueuePath"></param>
        public static void RemoveMessage(string QueuePath)
        {
            MessageQueue mq = new MessageQueue(QueuePath, false);
            // Purge deletes every message currently in the queue.
            mq.Purge();
        }
    }
}

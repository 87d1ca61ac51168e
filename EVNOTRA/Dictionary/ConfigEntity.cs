/*
 * Holds one record made of an id, a key, a title, content, a type, a page path, a description and
 * two timestamps. Each of the nine private fields has a get/set property that does no checking or
 * conversion. The parameterless constructor leaves every field at its default. Nothing here reads
 * or writes storage: callers fill the properties and read them back.
 */
using System;
using System.Collections.Generic;

namespace EVNOTRA.Dictionary
{
    /// <summary>
    /// 项目法典实体
    /// </summary>
    public class ConfigEntity
    {
        private int m_id;
        private string m_keyvalue;
        private string m_title;
        private string m_content;
        /// <summary>
        /// type is a plain int, and no range or set of allowed values is enforced here.
        /// </summary>
        private int m_type;       
        private string m_pagepath;
        private string m_desc;
        /// <summary>
        /// Until they are set, both DateTime fields hold DateTime.MinValue, the int fields hold 0
        /// and the string fields hold null.
        /// </summary>
        private DateTime m_recordtime;
        private DateTime m_updatetime;

        public ConfigEntity()
        {
        }

        /// <summary>
        /// ID
        /// </summary>
        public int id
        {
            set { m_id = value; }
            get { return m_id; }
        }

        /// <summary>
        /// 键
        /// </summary>
        public string keyvalue
        {
            set { m_keyvalue = value; }
            get { return m_keyvalue; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string title
        {
            set { m_title = value; }
            get { return m_title; }
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string content
        {
            set { m_content = value; }
            get { return m_content; }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public int type
        {
            set { m_type = value; }
            get { return m_type; }
        }

        /// <summary>
        /// 模块路径
        /// </summary>
        public string pagepath
        {
            set { m_pagepath = value; }
            get { return m_pagepath; }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string desc
        {
            set { m_desc = value; }
            get { return m_desc; }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime recordtime
        {
            set { m_recordtime = value; }
            get { return m_recordtime; }
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updatetime
        {
            set { m_updatetime = value; }
            get { return m_updatetime; }
        }
    }
}

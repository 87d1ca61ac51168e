/*
 * Keeps an ordered in-memory list of DictionaryWordEntity items and finds them by position or by
 * TokenWord, ignoring case. It derives from DictionaryWordEntity, but all of its own data lives in
 * m_list, which the List property exposes directly to callers.
 */
using System;
using System.Collections;

namespace EVNOTRA.KeyWord
{
    public class DictionaryWordList : DictionaryWordEntity
    {
        protected ArrayList m_list;
        public override object Clone()
        {
            DictionaryWordList entity = new DictionaryWordList();
            // Each item is cloned through its own Clone, cast back, and added in the same order to
            // a new list.
            for (int i = 0; i < this.m_list.Count; i++)
                entity.Add((DictionaryWordEntity)this[i].Clone());
            return entity;
        }
        #region ctor
        public DictionaryWordList()
            : base("", "")
        {
            m_list = new ArrayList();
        }
        #endregion ctor
        #region property methods
        public void Add(DictionaryWordEntity entity)
        {
            m_list.Add(entity);
        }
        public void Clear()
        {
            m_list.Clear();
        }
        public bool IsEmpty()
        {
            return (m_list.Count <= 0);
        }
        /// <summary>
        /// Updates or inserts by name. If an item's TokenWord matches name in any case, its
        /// OtherTokenWord is replaced. Otherwise a new entity is appended. A null name does
        /// nothing, and a null value is stored as an empty string.
        /// </summary>
        public void Set(string name, string value)
        {
            if (name == null)
                return;
            if (value == null)
                value = "";
            DictionaryWordEntity entity = this[name];
            if (entity == null)
            {
                entity = new DictionaryWordEntity(name, value);
                Add(entity);
            }
            else
                entity.OtherTokenWord = value;
        }
        public int Count
        {
            get { return m_list.Count; }
        }
        public ArrayList List
        {
            get { return m_list; }
        }
        public DictionaryWordEntity this[int index]
        {
            get
            {
                // An index at or above Count returns null instead of throwing. The name lookup
                // below relies on this to stop.
                if (index < m_list.Count)
                    return (DictionaryWordEntity)m_list[index];
                return null;
            }
        }
        public DictionaryWordEntity this[string index]
        {
            get
            {
                // Linear scan that returns the first match, so a later item with the same
                // TokenWord is never returned.
                int i = 0;
                while (this[i] != null)
                {
                    if (this[i].TokenWord.ToLower().Equals(index.ToLower()))
                        return this[i];
                    ++i;
                }
                return null;
            }
        }
        #endregion property methods
    }
}

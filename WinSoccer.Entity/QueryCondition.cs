/*
 * Holds saved query settings and writes or reads them as a binary file: a league string, a time
 * range, a list of company names, favourite game ids and favourite team names. SaveToFile
 * serializes the whole object with BinaryFormatter. LoadFromFile deserializes a file through
 * QueryConditionBinder, which refuses any type outside a short list, then copies the loaded fields
 * onto this instance. The three static strings are file-dialog filters for the three file kinds.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace WinSoccer.Entity
{
    [Serializable]
    public class QueryCondition
    {
        public static readonly String FilterStr = "WinSoccer 查询条件(*.wsqc)|*.wsqc";
        public static readonly String Favor_Games_Filter_Str = "WinSoccer赛事收藏(*.wsg)|*.wsg";
        public static readonly String Favor_Teams_Filter_Str = "WinSoccer跟踪球队(*.wst)|*.wst";

        public String Leagues;
        public DateTime StartTime;
        public DateTime EndTime;
        public List<String> EUOCompanyList;
        public List<int> FavorGameIdList;
        public List<String> FavorTeamList;

        public QueryCondition()
        {
            // A new condition covers the seven days up to now, with no leagues and empty lists.
            Leagues = "";
            StartTime = DateTime.Now.AddDays(-7);
            EndTime = DateTime.Now;
            EUOCompanyList = new List<string>();
            FavorGameIdList = new List<int>();
            FavorTeamList = new List<string>();
        }

        public void SaveToFile(String path)
        {
            // An empty path skips the save without any error.
            if (path != String.Empty)
            {
                try
                {
                    // FileMode.Create replaces any existing file at the path.
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(fs, this);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.ToString());
                }
            }
        }

        public void LoadFromFile(String path)
        {
            if (path != String.Empty)
            {
                using (FileStream fs = new FileStream(path, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The binder limits which types the stream may name. A file that names any
                    // other type fails with SerializationException instead of being built.
                    formatter.Binder = new QueryConditionBinder();

                    QueryCondition qc = (QueryCondition)formatter.Deserialize(fs);

                    // The loaded values replace this instance's fields by reference, so the lists
                    // become the deserialized list objects, not copies.
                    if (qc != null)
                    {
                        this.Leagues = qc.Leagues;
                        this.StartTime = qc.StartTime;
                        this.EndTime = qc.EndTime;
                        this.EUOCompanyList = qc.EUOCompanyList;
                        this.FavorGameIdList = qc.FavorGameIdList;
                        this.FavorTeamList = qc.FavorTeamList;
                    }
                }
            }
        }

        private sealed class QueryConditionBinder : SerializationBinder
        {
            /// <summary>
            /// The generic lists resolve by the full names of List&lt;String&gt; and
            /// List&lt;int&gt;. The array and primitive entries cover the types that those lists
            /// and the other fields carry inside the stream.
            /// </summary>
            private static readonly Type[] AllowedTypes = new Type[]
            {
                typeof(QueryCondition), typeof(List<String>), typeof(List<int>),
                typeof(String[]), typeof(int[]), typeof(String), typeof(int), typeof(DateTime)
            };

            public override Type BindToType(String assemblyName, String typeName)
            {
                // assemblyName is not checked, so a type matches by its full name alone.
                foreach (Type type in AllowedTypes)
                {
                    if (type.FullName == typeName)
                        return type;
                }
                throw new SerializationException("Unexpected type in query condition file: " + typeName);
            }
        }
    }
}

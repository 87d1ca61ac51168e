/*
 * Declares an empty class that holds no data or behavior.
 */
using System.Data.SqlClient;

namespace EVNOTRA.Mem
{
	#region Entity
    public class Entity
    {
		public Entity()
		{

		}
		
    }
	#endregion
}

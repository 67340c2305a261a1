/*
 * Hands out increasing integer IDs from an in-memory counter, seeded lazily from AKT_G in the
 * ANWENDER row for an ID range and written back on request. RefreshMaxId can store nothing until
 * GetNextId or SetNextId has moved the counter off -1.
 */
using System;
using LorleVel;
using MeldaVex.DBConnection;

namespace ZenveDex
{
	public class GlobalDbFunctions
	{
		public int NextId 
		{ 
			get 
			{ 
				return nextId; 
			} 
		}
		/// <summary>
		/// With AKT_G at 100 the first call returns 101. nextId stays -1 and MhException is thrown
		/// when trans is null or when the stored value is missing, not an int, or not positive.
		/// </summary>
		public int GetNextId(IDataTransaction trans, short idRange)
		{
			if (this.NextId == -1)
				this.InitializeNextId(trans, idRange);
			if (this.NextId == -1)
				throw new MhException("NextID wurde nicht initialisiert");
			return ++nextId;
		}

		public void SetNextId(int newId)
		{
			nextId = newId;
			if (lastStoredId == 0)
				lastStoredId = newId;
		}
		
		public void RefreshMaxId(IDataTransaction trans, short idRange)
		{
			
			// Writes NextId + 1 only when the counter has passed the last stored value and updates
			// are pending; NextId 105 over lastStoredId 100 stores 106. Queuing is switched off so
			// the update runs at once, then its earlier state is restored.
			if ((NextId > lastStoredId) && trans.UpdatesPending)
			{
				var lastq = trans.DisableQueuing();
				if (trans.ExecuteCommand(new SqlCommand("UPDATE ANWENDER SET AKT_G=" + (NextId + 1).ToString() + 
					" WHERE IDRange=" + idRange.ToString()), false))
					lastStoredId = NextId + 1;
				trans.EnableQueuing(lastq);
			}
		}

		private int nextId = -1;
		private int lastStoredId;
           
		private void InitializeNextId(IDataTransaction trans, short idrange)
		{
			if (trans == null)
				return;
			var queueing = trans.DisableQueuing();
			var result = trans.ExecuteScalar("SELECT AKT_G FROM Anwender where IDRange = @Idrange".Replace("@Idrange", idrange.ToString())) as int?;
			trans.EnableQueuing(queueing);
			if (result > 0)
				nextId = result.Value;
		}	
	}
}

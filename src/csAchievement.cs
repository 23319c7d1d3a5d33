using UnityEngine;

/// <summary>
/// City achievements. Type follows the order of csCity's tables (Seoul first), so
/// Type.Seoul + nType is the city csCity draws at index nType.
/// </summary>
public class csAchievement
{
	public enum Type
	{
		Seoul, Tokyo, Athens, Roma, Istanbul,
		Rio, Sydney, Beijing, Ayutthaya, NewYork,
		Cairo, Vegas, Easter, London, Barcelona,
		PhnomPenh, TajMahal, Paris, Moscow, La,
	}

	/// <summary>
	/// Unlocks the city once: marks it in csCity.status and in csCity.newAC (opened and not shown
	/// yet), and reports it to the achievements service (Social).
	/// </summary>
	public static void Open(Type type)
	{
		int nType = type - Type.Seoul;
		if (csCity.isOpened(nType))
			return;
		csCity.status |= 1L << nType;
		csCity.newAC |= 1L << nType;
		Social.ReportProgress("CITY_" + type.ToString().ToUpper(), 100.0, delegate(bool bSuccess)
			{
				if (!bSuccess)
					Debug.Log("Achievement not reported: " + type);
			});
	}
}

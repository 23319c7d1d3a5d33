/// <summary>
/// A board to load again: the move log ("id,row,col|" records, FORMATION and PROMOTION records)
/// and both sides' left time. csBoard.OnRecoverGame replays it for a resync or a replay.
/// </summary>
public class BoardBackup
{
	public string strLog;
	public int LT1;		//white left time
	public int LT2;		//black left time

	public BoardBackup(string strLog, int LT1, int LT2)
	{
		this.strLog = strLog;
		this.LT1 = LT1;
		this.LT2 = LT2;
	}
}

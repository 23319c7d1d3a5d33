/// <summary>
/// One chess piece on csBoard: kind and side bits in nType (see csRuleC), square (x, y) and move
/// history. Captured pieces keep a square outside the board.
/// </summary>
public class piece
{
	public int nType;
	public int x;
	public int y;
	public int nLastMovedTurn;
	public int nMoveCount;
	public bool bSide;		//true: white (UT_WHITE bit set)
	public bool bCaptured;

	/// <summary>
	/// Copies every field into dst, making dst first when it is null (csBoard.push fills a fresh
	/// array this way).
	/// </summary>
	public void CopyTo(ref piece dst)
	{
		if (dst == null)
			dst = new piece();
		dst.nType = nType;
		dst.x = x;
		dst.y = y;
		dst.nLastMovedTurn = nLastMovedTurn;
		dst.nMoveCount = nMoveCount;
		dst.bSide = bSide;
		dst.bCaptured = bCaptured;
	}
}

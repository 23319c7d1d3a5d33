/*
 * Base class for a board game's rules. It holds the board as a flat array of piece IDs, with -1
 * for an empty square, indexed as row + col*(MAXROW+1), and offers a push/pop stack for trying
 * positions. Its virtual queries return neutral defaults for subclasses to replace. Piece state
 * comes from csBoard go, where IDs 0–15 belong to one side and 16–31 to the other.
 */
using System;
using System.Collections;

public class csRuleBase : UnityEngine.Object
{
	protected int[] board;
	protected csBoard go;
	public int MAXROW;
	public int MAXCOL;
	public bool bVersion2Rule = true;
	public int nRuleVersion = 9;
	Stack boardStack = new Stack();
	public int nTurn;

	public virtual void reset()
	{
		nTurn = 0;
		// board must already be allocated; every square is cleared to -1 and saved positions are
		// discarded.
		for (int i = 0; i < board.Length; i++) { board[i] = -1; }
		boardStack.Clear();
    }

    public virtual string getSideString(bool bWhiteCho) { return null; }
    public virtual int getPrePosition(int index) { return 0; }
    public virtual float getNormalScore(bool bWhiteCho) { return 1; }

	protected int countType(bool bWhiteCho, int nType)
	{
		// Checks 15 pieces per side starting at 0 or 16, so pieces 15 and 31 are not counted.
		// Every bit of nType must be set in a piece's type.
		int nCount = 0, nIdx = bWhiteCho ? 16 : 0;
		for (int i = 0; i < 15; i++)
		{
			piece p = go.get(i + nIdx);
			if (!p.bCaptured && (p.nType & nType) == nType) { nCount++; }
		}
		return (nCount);
	}

	public void push()
	{
		// Pushes the current array and continues on a copy, so pop returns to the position from
		// before push. The copy loop assumes board has the new array's size.
		int[] newBoard = new int[(MAXCOL + 1) * (MAXROW + 1)];
		for (int i = 0; i < board.Length; i++) { newBoard[i] = board[i]; }
		boardStack.Push(board);
		board = newBoard;
	}
	public void pop()
	{
		// Popping an empty stack leaves the current board unchanged.
		if (boardStack.Count > 0)
		{
			board = (int[])boardStack.Pop();
		}
	}

	public virtual void set(int row, int col, int id)
	{
		if (row >= 0 && row <= MAXROW && col >= 0 && col <= MAXCOL)
		{
			// Writes outside the board are ignored. For example, with MAXROW 8, row 2 and column 3
			// map to index 2 + 27 = 29.
			board[row + (col * (MAXROW + 1))] = id;
		}
	}
	/// <summary>
	/// Squares off the board read as -1, the same as an empty square.
	/// </summary>
	public int get(int row, int col) { return (row < 0 || row > MAXROW || col < 0 || col > MAXCOL) ? -1 : board[row + (col * (MAXROW + 1))]; }
	public virtual string getPiecesString(bool bWhitCho) { return string.Empty; }

	public virtual bool isValidMove(int id, int row, int col) { return false; }
	public virtual bool isSuicideMove(int id, int row, int col) { return false; }
	public virtual ArrayList findMove(int id) { return null; }

	public virtual bool isSafePosition(bool bMySide, int x, int y) { return false; }
	public virtual bool hasSuffientMaterial(bool bWhiteCho) { return true; }
	public virtual bool isCheckmated(bool bWhiteCho) { return false; }
	public virtual bool isNoArm(bool bWhiteCho) { return false; }
	public virtual bool isThereCaptureMove(bool bWhiteCho) { return false; }
	public virtual bool isThereAvailableMove(bool bWhiteCho) { return false; }
	public virtual bool isKingAttacked(bool bWhiteCho) { return false; }

	public virtual void getKingPosition(bool bWhiteCho, out int row, out int col)
	{
		// Reads the position of piece 31 or 15, depending on the side.
		piece p = go.get(bWhiteCho ? 31 : 15);
		row = p.x; col = p.y;
	}
}

using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads comma separated text (the translation sheet) line by line and cell by cell. Cells may be
/// quoted; a quoted cell holds commas, line breaks and doubled quotes ("").
/// </summary>
public class CSV
{
	private string txt;
	private int pos;
	private List<string> cells = new List<string>();
	private int nCell;

	public CSV(string txt)
	{
		this.txt = txt ?? string.Empty;
		if (this.txt.Length > 0 && this.txt[0] == '\uFEFF')
			pos = 1;
	}

	/// <summary>
	/// Reads the next line. Returns false at the end of the text, or when the line has fewer than
	/// nMinCells cells (ParseSheet asks 2 of the header: a sheet has at least two columns).
	/// </summary>
	public bool GetNextLine(int nMinCells = 1)
	{
		cells.Clear();
		nCell = 0;
		if (pos >= txt.Length)
			return false;

		StringBuilder sb = new StringBuilder();
		bool bQuoted = false;
		while (pos < txt.Length)
		{
			char c = txt[pos++];
			if (bQuoted)
			{
				if (c != '"')
					sb.Append(c);
				else if (pos < txt.Length && txt[pos] == '"')
				{
					sb.Append('"');
					pos++;
				}
				else
					bQuoted = false;
			}
			else if (c == '"')
				bQuoted = true;
			else if (c == ',')
			{
				cells.Add(sb.ToString());
				sb.Length = 0;
			}
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && pos < txt.Length && txt[pos] == '\n')
					pos++;
				break;
			}
			else
				sb.Append(c);
		}
		cells.Add(sb.ToString());
		return cells.Count >= nMinCells;
	}

	/// <summary>
	/// Puts the next cell of the line in str and tells whether more cells follow. With no cell
	/// left, str is kept and false returned.
	/// </summary>
	public bool GetNextCell(ref string str)
	{
		if (nCell < cells.Count)
			str = cells[nCell++];
		return nCell < cells.Count;
	}
}

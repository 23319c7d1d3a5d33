// csTextFile: the game's own scene-structured text (server replies and text assets), written from its callers.
// Format:
//	#<scene> [integer args...]		a header line opens scene <scene>; args are separated by spaces or tabs
//	text lines						the lines after it are the scene's text ("##" at line start = a literal '#')
// Lines before the first header are ignored. After parsing, the file stands on its first scene.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class csTextFile
{
	class Scene
	{
		public int nScene;
		public long[] args;
		public List<string> lines = new List<string>();
	}

	List<Scene> scenes = new List<Scene>();
	int nCur = -1;		// index into scenes; scenes.Count when past the end
	int nLine = 0;		// next line of the current scene for readNextLine

	Scene cur { get { return (nCur >= 0 && nCur < scenes.Count) ? scenes[nCur] : null; } }

	/// <summary>Number of the current scene, -1 when none.</summary>
	public int nScene { get { return cur == null ? -1 : cur.nScene; } }
	public int nArgs { get { return cur == null ? 0 : cur.args.Length; } }

	/// <summary>Reads a Resources text asset by path, else a file on disk.</summary>
	public bool open(string strPath)
	{
		if (string.IsNullOrEmpty(strPath))
			return false;
		TextAsset ta = Resources.Load<TextAsset>(strPath);
		if (ta != null)
			return open(ta);
		if (File.Exists(strPath))
			return Parse(File.ReadAllText(strPath, Encoding.UTF8));
		Clear();
		return false;
	}

	public bool open(TextAsset ta)
	{
		if (ta == null) { Clear(); return false; }
		return Parse(ta.text);
	}

	/// <summary>Replaces the content with the given text; true when it holds at least one scene.</summary>
	public bool Parse(string text)
	{
		Clear();
		if (text == null)
			return false;
		Scene sc = null;
		foreach (string raw in text.TrimStart('\uFEFF').Split('\n')) {
			string line = raw.TrimEnd('\r');
			if (IsHeader(line)) {
				string[] tok = line.Substring(1).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				sc = new Scene();
				sc.nScene = (int)ToLong(tok[0]);
				sc.args = new long[tok.Length - 1];
				for (int i = 1; i < tok.Length; i++)
					sc.args[i - 1] = ToLong(tok[i]);
				scenes.Add(sc);
			} else if (sc != null)
				sc.lines.Add(line.StartsWith("##") ? line.Substring(1) : line);
		}
		// A final newline closes the last line; it does not add an empty one.
		if (sc != null && sc.lines.Count > 0 && text.EndsWith("\n") && sc.lines[sc.lines.Count - 1].Length == 0)
			sc.lines.RemoveAt(sc.lines.Count - 1);
		Rewind();
		return !IsEmpty();
	}

	static bool IsHeader(string line)
	{
		if (line.Length < 2 || line[0] != '#')
			return false;
		int i = (line[1] == '-' && line.Length > 2) ? 2 : 1;
		return char.IsDigit(line[i]);
	}

	static long ToLong(string s)
	{
		long v;
		return long.TryParse(s, out v) ? v : 0;
	}

	/// <summary>Back to the first scene.</summary>
	public void Rewind()
	{
		nCur = scenes.Count > 0 ? 0 : -1;
		nLine = 0;
	}

	/// <summary>Moves to the first scene numbered n; false (and past the end) when there is none.</summary>
	public bool readScene(int n)
	{
		nLine = 0;
		for (nCur = 0; nCur < scenes.Count; nCur++)
			if (scenes[nCur].nScene == n)
				return true;
		return false;
	}

	/// <summary>Moves to the scene after the current one in file order, whatever its number.</summary>
	public bool readNextScene()
	{
		nLine = 0;
		if (nCur < scenes.Count)
			nCur++;
		return nCur < scenes.Count;
	}

	/// <summary>The next text line of the current scene, null when none is left.</summary>
	public string readNextLine()
	{
		Scene sc = cur;
		if (sc == null || nLine >= sc.lines.Count)
			return null;
		return sc.lines[nLine++];
	}

	public string readWholeSceneText()
	{
		Scene sc = cur;
		return sc == null ? string.Empty : string.Join("\n", sc.lines.ToArray());
	}

	public int getIntArg(int i)
	{
		return (int)getLongArg(i);
	}

	public long getLongArg(int i)
	{
		Scene sc = cur;
		return (sc == null || i < 0 || i >= sc.args.Length) ? 0 : sc.args[i];
	}

	public bool IsEmpty()
	{
		return scenes.Count == 0;
	}

	public void Clear()
	{
		scenes.Clear();
		nCur = -1;
		nLine = 0;
	}

	/// <summary>Takes a copy of src's scenes and stands on the first one.</summary>
	public void Copy(csTextFile src)
	{
		if (src == this)
			return;
		Clear();
		foreach (Scene s in src.scenes) {
			Scene d = new Scene();
			d.nScene = s.nScene;
			d.args = (long[])s.args.Clone();
			d.lines.AddRange(s.lines);
			scenes.Add(d);
		}
		Rewind();
	}

	//------------------------------------------------ building (server side, tests)

	public csTextFile AddScene(int n, params long[] args)
	{
		Scene sc = new Scene();
		sc.nScene = n;
		sc.args = args ?? new long[0];
		scenes.Add(sc);
		if (nCur < 0)
			Rewind();
		return this;
	}

	/// <summary>Adds text to the last scene; a text with newlines adds several lines.</summary>
	public csTextFile AddLine(string text)
	{
		if (scenes.Count == 0)
			AddScene(0);
		scenes[scenes.Count - 1].lines.AddRange((text ?? string.Empty).Replace("\r", "").Split('\n'));
		return this;
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		foreach (Scene s in scenes) {
			sb.Append('#').Append(s.nScene);
			foreach (long a in s.args)
				sb.Append(' ').Append(a);
			sb.Append('\n');
			foreach (string l in s.lines)
				sb.Append(l.StartsWith("#") ? "#" + l : l).Append('\n');
		}
		return sb.ToString();
	}

	/// <summary>URL-safe base64 ('-' and '_', no padding) of the string's UTF-8 bytes.</summary>
	public static string StringToBase64URLSafe(string s)
	{
		string b = Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? string.Empty));
		return b.TrimEnd('=').Replace('+', '-').Replace('/', '_');
	}
}

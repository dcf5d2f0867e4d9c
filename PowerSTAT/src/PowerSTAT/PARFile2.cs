using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PowerSTAT
{
	/// <summary>
	/// The experiment data file (.par): a line-based text file of sections. Each section is a
	/// line &lt;Name&gt;, its body and a line &lt;/Name&gt;, with a blank line before it. Body lines are
	/// either keys (Key=Value) or raw lines (data rows, docking XML) that are kept verbatim.
	/// RawData holds every line of the file; all members work on it, and Write saves exactly it.
	/// </summary>
	public class PARFile2
	{
		private string m_strFilePath = "";
		private List<string> m_RawData = new List<string>();

		// Current section, and a cache of the section positions that is checked before each use
		// because callers may edit RawData directly.
		private string m_strTag = "";
		private Dictionary<string, int[]> m_Sections = new Dictionary<string, int[]>();
		private int m_iIndexedCount = -1;

		public PARFile2()
		{
		}

		/// <summary>
		/// Every line of the file.
		/// </summary>
		public List<string> RawData
		{
			get { return m_RawData; }
		}

		/// <summary>
		/// Setting the path loads the file. A path with no file yet loads nothing.
		/// </summary>
		public string FilePath
		{
			get { return m_strFilePath; }
			set
			{
				m_strFilePath = value;
				m_RawData.Clear();
				m_strTag = "";
				m_iIndexedCount = -1;
				if (!string.IsNullOrEmpty(value) && File.Exists(value))
					m_RawData.AddRange(File.ReadAllLines(value, Encoding.UTF8));
			}
		}

		/// <summary>
		/// Keeps the content under a new path; the next Write saves there.
		/// </summary>
		public void ChangeFilePath(string strFilePath)
		{
			m_strFilePath = strFilePath;
		}

		public void Write()
		{
			File.WriteAllLines(m_strFilePath, m_RawData.ToArray(), Encoding.UTF8);
		}

		/// <summary>
		/// Selects the current section; throws if the file has no such section.
		/// </summary>
		public string Tag
		{
			get { return m_strTag; }
			set
			{
				if (FindSection(value) == null)
					throw new ArgumentException("Section not found: " + value);
				m_strTag = value;
			}
		}

		/// <summary>
		/// Appends an empty section, preceded by a blank line, and selects it.
		/// </summary>
		public void Add(string strSection)
		{
			m_RawData.Add("");
			m_RawData.Add("<" + strSection + ">");
			m_RawData.Add("</" + strSection + ">");
			m_iIndexedCount = -1;
			m_strTag = strSection;
		}

		/// <summary>
		/// Deletes the current section with the blank line before it.
		/// </summary>
		public void Remove()
		{
			int[] pos = CurrentSection();
			int iStart = pos[0];
			if (iStart > 0 && m_RawData[iStart - 1].Length == 0)
				iStart--;
			m_RawData.RemoveRange(iStart, pos[1] - iStart + 1);
			m_iIndexedCount = -1;
			m_strTag = "";
		}

		public string GetKeyValue(string strKey)
		{
			int[] pos = CurrentSection();
			int i = FindKey(pos, strKey);
			if (i < 0)
				throw new ArgumentException("Key not found: " + strKey);
			return m_RawData[i].Substring(strKey.Length + 1);
		}

		/// <summary>
		/// Replaces the key's line in place, or appends it to the section.
		/// </summary>
		public void SetKeyValue(string strKey, string strValue)
		{
			int[] pos = CurrentSection();
			int i = FindKey(pos, strKey);
			if (i >= 0)
				m_RawData[i] = strKey + "=" + strValue;
			else
				InsertLine(pos, strKey + "=" + strValue);
		}

		public void RemoveKey(string strKey)
		{
			int[] pos = CurrentSection();
			int i = FindKey(pos, strKey);
			if (i < 0)
				throw new ArgumentException("Key not found: " + strKey);
			m_RawData.RemoveAt(i);
			pos[1]--;
			ShiftAfter(i, -1);
		}

		/// <summary>
		/// Line i (0-based) of the current section's body, key lines included; null past the end.
		/// </summary>
		public string GetSegment(int i)
		{
			int[] pos = CurrentSection();
			if (i < 0 || pos[0] + 1 + i >= pos[1])
				return null;
			return m_RawData[pos[0] + 1 + i];
		}

		/// <summary>
		/// Sets line n (1-based) of the current section's body; n = count + 1 appends.
		/// </summary>
		public void SetSegment(int n, string strLine)
		{
			int[] pos = CurrentSection();
			int iCount = pos[1] - pos[0] - 1;
			if (n < 1 || n > iCount + 1)
				throw new ArgumentOutOfRangeException("n");
			if (n == iCount + 1)
				InsertLine(pos, strLine);
			else
				m_RawData[pos[0] + n] = strLine;
		}

		private int[] CurrentSection()
		{
			int[] pos = FindSection(m_strTag);
			if (pos == null)
				throw new InvalidOperationException("No section selected");
			return pos;
		}

		private int FindKey(int[] pos, string strKey)
		{
			string strPrefix = strKey + "=";
			for (int i = pos[0] + 1; i < pos[1]; i++)
			{
				if (m_RawData[i].StartsWith(strPrefix, StringComparison.Ordinal))
					return i;
			}
			return -1;
		}

		private void InsertLine(int[] pos, string strLine)
		{
			int iAt = pos[1];
			m_RawData.Insert(iAt, strLine);
			pos[1]++;
			ShiftAfter(iAt, 1);
		}

		// Keeps the cached positions of the sections below a line inserted into or removed from
		// the current section (whose own end the caller has moved).
		private void ShiftAfter(int iLine, int iDelta)
		{
			int[] cur;
			m_Sections.TryGetValue(m_strTag, out cur);
			foreach (int[] p in m_Sections.Values)
			{
				if (!ReferenceEquals(p, cur) && p[0] > iLine)
				{
					p[0] += iDelta;
					p[1] += iDelta;
				}
			}
			m_iIndexedCount = m_RawData.Count;
		}

		private int[] FindSection(string strName)
		{
			if (string.IsNullOrEmpty(strName))
				return null;
			int[] pos;
			if (m_iIndexedCount == m_RawData.Count && m_Sections.TryGetValue(strName, out pos)
				&& m_RawData[pos[0]] == "<" + strName + ">" && m_RawData[pos[1]] == "</" + strName + ">")
				return pos;
			IndexSections();
			return m_Sections.TryGetValue(strName, out pos) ? pos : null;
		}

		// A section starts at a top-level line <Name> and ends only at its own </Name> line, so
		// raw lines inside a body (such as XML) are never taken for sections.
		private void IndexSections()
		{
			m_Sections.Clear();
			int i = 0;
			int iCount = m_RawData.Count;
			while (i < iCount)
			{
				string s = m_RawData[i];
				if (s.Length > 2 && s[0] == '<' && s[1] != '/' && s[s.Length - 1] == '>')
				{
					string strClose = "</" + s.Substring(1);
					int j = i + 1;
					while (j < iCount && m_RawData[j] != strClose)
						j++;
					if (j < iCount)
					{
						string strName = s.Substring(1, s.Length - 2);
						if (!m_Sections.ContainsKey(strName))
							m_Sections[strName] = new int[] { i, j };
						i = j + 1;
						continue;
					}
				}
				i++;
			}
			m_iIndexedCount = iCount;
		}
	}
}

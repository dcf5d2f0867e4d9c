/*
 * Tests PARFile2, which holds sections of lines: Add creates a section and makes it current, Tag
 * selects an existing one, and key and segment calls act on the current section; Write saves, and
 * setting FilePath on a new instance loads the file.
 */
using System;
using System.IO;
using PowerSTAT;
using Xunit;

namespace PowerSTAT.Tests
{
	public class PARFile2Tests
	{
		private static string TempPath()
		{
			return Path.Combine(Path.GetTempPath(), "par2_" + Guid.NewGuid().ToString("N") + ".par");
		}

		[Fact]
		public void MissingSectionsAndKeysThrow()
		{
			PARFile2 f = new PARFile2();
			f.FilePath = TempPath();	// no file yet: loads nothing
			// Selecting a section that does not exist throws rather than creating it.
			Assert.Throws<ArgumentException>(() => f.Tag = "Action0");
			f.Add("Action0");
			Assert.Throws<ArgumentException>(() => f.GetKeyValue("Name"));
			Assert.Throws<ArgumentException>(() => f.RemoveKey("Name"));
			f.SetKeyValue("Name", "Common");
			f.RemoveKey("Name");
			Assert.Throws<ArgumentException>(() => f.GetKeyValue("Name"));
		}

		[Fact]
		public void SegmentsAreZeroBasedForReadAndOneBasedForWrite()
		{
			PARFile2 f = new PARFile2();
			f.Add("Segment1");
			f.SetKeyValue("Definition", "Segment #, Point #, E(V)");
			f.SetKeyValue("Version", "3");
			f.SetKeyValue("Type", "0");
			f.SetSegment(4, "1,0,0.5");
			f.SetSegment(5, "1,1,0.6");
			// Key lines count as segments: Definition, Version and Type are 1 to 3, so written
			// segment 4 is read at index 3.
			Assert.Equal("1,0,0.5", f.GetSegment(3));
			Assert.Equal("Type=0", f.GetSegment(2));
			Assert.Null(f.GetSegment(5));
			f.SetSegment(5, "1,1,0.7");		// replaces in place
			Assert.Equal("1,1,0.7", f.GetSegment(4));
			// Only five lines exist, so index 8 is past the point where a line could be appended.
			Assert.Throws<ArgumentOutOfRangeException>(() => f.SetSegment(8, "x"));
		}

		[Fact]
		public void RawLinesAndSectionsSurviveWriteAndReload()
		{
			string path = TempPath();
			try
			{
				PARFile2 f = new PARFile2();
				f.FilePath = path;
				f.Add("Application");
				f.SetKeyValue("Language [en-US]", "a=b, <c>");
				f.Add("DockingLayout");
				f.SetSegment(1, "<?xml version=\"1.0\" encoding=\"utf-16\"?>");
				f.SetSegment(2, "<DockPanel FormatVersion=\"1.0\">");
				f.SetSegment(3, "</DockPanel>");
				f.Add("Action0");
				f.SetKeyValue("Name", "Common");
				f.Tag = "Application";
				// Setting Tag back to Application makes the new key go inside that section, before
				// its closing tag, not at the end of the file.
				f.SetKeyValue("Version", "1.0.0.0");	// appended inside its own section
				f.Write();

				PARFile2 g = new PARFile2();
				g.FilePath = path;
				g.Tag = "Application";
				Assert.Equal("a=b, <c>", g.GetKeyValue("Language [en-US]"));
				Assert.Equal("1.0.0.0", g.GetKeyValue("Version"));
				g.Tag = "DockingLayout";
				Assert.Equal("<DockPanel FormatVersion=\"1.0\">", g.GetSegment(1));
				// The section has three lines, so zero-based index 3 is past its end.
				Assert.Null(g.GetSegment(3));
				g.Tag = "Action0";
				Assert.Equal("Common", g.GetKeyValue("Name"));
				g.Remove();
				Assert.Throws<ArgumentException>(() => g.Tag = "Action0");
				// The saved text starts with an empty line, and each section sits between an
				// opening and a closing tag.
				Assert.Equal(new[] { "", "<Application>", "Language [en-US]=a=b, <c>", "Version=1.0.0.0", "</Application>" },
					g.RawData.GetRange(0, 5).ToArray());
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}

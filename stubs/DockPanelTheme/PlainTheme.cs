// Stand-in for a DockPanelSuite theme package (none is served): a plain theme.
// DockPanelSuite 3.1.1 shows no docked window while DockPanel.Theme is its internal default theme,
// so this theme reuses the default factories, taken from a new DockPanel's Theme.Extender.
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
	public class PlainTheme : ThemeBase
	{
		public PlainTheme()
		{
			Skin = new DockPanelSkin();
			using (DockPanel oDefault = new DockPanel())
			{
				DockPanelExtender d = oDefault.Theme.Extender;
				Extender.AutoHideStripFactory = d.AutoHideStripFactory;
				Extender.AutoHideWindowFactory = d.AutoHideWindowFactory;
				Extender.DockIndicatorFactory = d.DockIndicatorFactory;
				Extender.DockOutlineFactory = d.DockOutlineFactory;
				Extender.DockPaneCaptionFactory = d.DockPaneCaptionFactory;
				Extender.DockPaneFactory = d.DockPaneFactory;
				Extender.DockPaneSplitterControlFactory = d.DockPaneSplitterControlFactory;
				Extender.DockPaneStripFactory = d.DockPaneStripFactory;
				Extender.DockWindowFactory = d.DockWindowFactory;
				Extender.FloatWindowFactory = d.FloatWindowFactory;
				Extender.PaneIndicatorFactory = d.PaneIndicatorFactory;
				Extender.PanelIndicatorFactory = d.PanelIndicatorFactory;
				Extender.WindowSplitterControlFactory = d.WindowSplitterControlFactory;
			}
		}
	}
}

// Stand-in for a DockPanelSuite theme package (none is served): a plain theme.
// DockPanelSuite 3.1.1 shows no docked window while DockPanel.Theme is its internal default theme,
// so this theme reuses the default factories, taken from a new DockPanel's Theme.Extender.
// The default auto-hide strip spans the whole panel; under Mono (X11) a child window hides the
// siblings below it, which hid the tool windows (DockLeft, DockRight ...), so the strip is kept
// at the back of the panel.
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
				Extender.AutoHideStripFactory = new StripBehindFactory(d.AutoHideStripFactory);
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

		private class StripBehindFactory : DockPanelExtender.IAutoHideStripFactory
		{
			private readonly DockPanelExtender.IAutoHideStripFactory m_Default;

			public StripBehindFactory(DockPanelExtender.IAutoHideStripFactory oDefault)
			{
				m_Default = oDefault;
			}

			public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
			{
				AutoHideStripBase strip = m_Default.CreateAutoHideStrip(panel);
				panel.Layout += delegate
				{
					if (strip.Parent == panel && panel.Controls.GetChildIndex(strip) != panel.Controls.Count - 1)
						strip.SendToBack();
				};
				return strip;
			}
		}
	}
}

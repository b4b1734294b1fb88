// Stand-in for the EZGUI UI plugin: UIPanel, the ordinary panel (all its behaviour is in UIPanelBase).
public class UIPanel : UIPanelBase
{
}

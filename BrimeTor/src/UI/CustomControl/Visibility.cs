namespace BrimeTor.UI.CustomControl
{
    /// <summary>
    /// 图章类型面板的显示状态（StampSetupControl → StampTypeControl.SetStampType）。
    /// Same members and values as System.Windows.Visibility, which the build does not reference:
    /// Visible shows the panel as the chosen type, Hidden shows it as not chosen, Collapsed hides it.
    /// </summary>
    public enum Visibility
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}

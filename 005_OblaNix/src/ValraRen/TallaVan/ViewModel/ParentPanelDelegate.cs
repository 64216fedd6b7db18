namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// 设置父控件的属性委托
    /// </summary>
    /// <param name="SubPanelID">子面板ID</param>
    /// <param name="Command">指令</param>
    /// <param name="Param">参数</param>
    public delegate void ParentPanelDelegate(int SubPanelID, int Command, object Param);
}

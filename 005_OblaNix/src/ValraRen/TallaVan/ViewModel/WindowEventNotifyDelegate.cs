namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// 通知窗口消息委托
    /// </summary>
    /// <param name="NotifyName">通知的名字</param>
    /// <param name="Param">参数</param>
    public delegate void WindowEventNotifyDelegate(string NotifyName, object Param);
}

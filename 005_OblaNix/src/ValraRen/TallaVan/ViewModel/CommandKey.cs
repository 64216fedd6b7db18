namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// 弹出对话框类型
    /// </summary>
    public enum ConfirmDialogType
    {
        /// <summary>
        /// With -1 here, OverclockRebootImageMessage is 0; inserting a member shifts every later
        /// value.
        /// </summary>
        Unknow = -1,                    //未知
        OverclockRebootImageMessage,    //超频后重启文字信息
		OverclockRebootImageMessageWithRebootTimeMessage,		
		OverclockRebootShortMessage,    //超频预览后重启的简短文字信息
		TrustDeviceMessage,             //WiFi授权对话框
        DiscreteToOptimus,              //发给父窗口的独显模式转换为混合模式命令
        OptimusToDiscrete,              //发给父窗口的混合模式转换为独显模式命令
        WiFiIsNotReadyMessage,          //WiFi不可用信息
        BluetoothIsNoteReadyMessage,    //蓝牙不可用信息
        WiFiNotConnectedMessage,        //Wifi没有打开信息
    }

    /// <summary>
    /// 弹出提示框类型
    /// </summary>
    public enum ConfirmType
    {
        /// <summary>
        /// With -1 here, LoginNotReadyMessage is 0 and LoginROGAccountNotDevice is 1.
        /// </summary>
        Unknow = -1,

        /// <summary>
        /// 启动页面登陆检测未通过
        /// </summary>
        LoginNotReadyMessage,

        /// <summary>
        /// 还原: 帐号里没有本机的备份 (the account holds no backup of this computer to restore)
        /// </summary>
        LoginROGAccountNotDevice,
    }
}

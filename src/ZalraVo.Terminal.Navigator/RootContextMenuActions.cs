namespace ZalraVo.Terminal.Navigator
{
    /// <summary>
    /// Items of the navigator root's context menu: open a demo or a live account.
    /// </summary>
    public enum RootContextMenuActions
    {
        OpenDemoAccount,
        OpenLiveAccount
    }
}

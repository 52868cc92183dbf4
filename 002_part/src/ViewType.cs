/// <summary>
/// How a view is shown. Dialogs are modal windows (ModalLayer goes behind them); a full modal
/// window covers the whole screen.
/// </summary>
public enum ViewType
{
    NORMAL,
    MODAL_WINDOW,
    MODAL_WINDOW_FULL
}

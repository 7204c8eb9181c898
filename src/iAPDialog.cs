/// <summary>
/// The shop dialog that Home opens at GUI/Dialogs/iAP.
/// </summary>
public class iAPDialog : ShopDialog
{
}

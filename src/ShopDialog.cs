/*
 * Dialog type with no members of its own beyond BaseDialog.
 */
using UnityEngine;

public class ShopDialog : BaseDialog
{
}

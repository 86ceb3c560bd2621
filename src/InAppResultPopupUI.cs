/*
 * Shows the result of an in-app purchase. Each call passes true to one object list and false to
 * the other, choosing between the success and failure groups, and sets the message text. The popup
 * removes itself by destroying its own GameObject, either from the close button or after a
 * cancelled purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using TMPro;

public class InAppResultPopupUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI infoText;

    [SerializeField]
    private List<GameObject> successObjects;

    [SerializeField]
    private List<GameObject> failureObjects;

    /// <summary>
    /// productName is placed between line breaks, and the TextMeshPro color tag shows the thank-you
    /// line in white.
    /// </summary>
    public void ShowSuccessPopup(string productName)
    {
        successObjects.SetActive(true);
        failureObjects.SetActive(false);

        infoText.text = string.Format("You have bought\n{0}\n\n<color=white>THANK YOU!</color>", 
            productName);
    }

    public void ShowFailurePopup(PurchaseFailureReason failureReason)
    {
        successObjects.SetActive(false);
        failureObjects.SetActive(true);

        // SignatureInvalid, PaymentDeclined, Unknown and any unlisted reason all show the same
        // generic apology.
        switch (failureReason)
        {
            case PurchaseFailureReason.PurchasingUnavailable:
                infoText.text = string.Format("Please check your Internet connection and try again.");
                break;
            case PurchaseFailureReason.ExistingPurchasePending:
                infoText.text = string.Format("Another purchase is processing.");
                break;
            case PurchaseFailureReason.ProductUnavailable:
                infoText.text = string.Format("This product is unavailable right now.");
                break;
            case PurchaseFailureReason.SignatureInvalid:
                infoText.text = string.Format("Something went wrong. Sorry.");
                break;
            // A user cancellation destroys the popup instead of showing text, so nothing stays on
            // screen.
            case PurchaseFailureReason.UserCancelled:
                ClosePopup();
                break;
            case PurchaseFailureReason.PaymentDeclined:
                infoText.text = string.Format("Something went wrong. Sorry.");
                break;
            case PurchaseFailureReason.DuplicateTransaction:
                infoText.text = string.Format("You have already purchased this.");
                break;
            case PurchaseFailureReason.Unknown:
                infoText.text = string.Format("Something went wrong. Sorry.");
                break;
            default:
                infoText.text = string.Format("Something went wrong. Sorry.");
                break;
        }
    }

    #region Close Button

    public void OnCloseButtonClicked()
    {
        ClosePopup();
    }

    private void ClosePopup()
    {
        // This destroys the whole popup object, so each later result needs a new popup instance.
        Destroy(gameObject);
    }

    #endregion
}

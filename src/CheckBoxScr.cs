/*
 * Drives a terms-acceptance checkbox whose first child is the visible tick, and the type field
 * picks which of three AppRoot flags it controls. Every enable resets that flag to false, so
 * acceptance does not survive the checkbox being hidden and shown again. Each click toggles the
 * flag and mirrors it onto the tick.
 */
using UnityEngine;

public class CheckBoxScr : MonoBehaviour
{
    public enum TypeOfTerms
    {
        OnBuy,
        OnLogin,
        OnSignUp
    }

    public TypeOfTerms type;

    public void OnEnable()
    {
        // The flag is written before the tick is shown from it, which keeps the tick and the
        // AppRoot value in step.
        if (type == TypeOfTerms.OnLogin)
        {
            AppRoot.Instance.termsOnLoginAccepted = false;
            transform.GetChild(0).gameObject.SetActive(AppRoot.Instance.termsOnLoginAccepted);
        }
        if (type == TypeOfTerms.OnBuy)
        {
            AppRoot.Instance.termsBeforeBuyAccepted = false;
            transform.GetChild(0).gameObject.SetActive(AppRoot.Instance.termsBeforeBuyAccepted);
        }
        if (type == TypeOfTerms.OnSignUp)
        {
            AppRoot.Instance.termsOnSignUpAccepted = false;
            transform.GetChild(0).gameObject.SetActive(AppRoot.Instance.termsOnSignUpAccepted);
        }
    }

    public void OnClick()
    {
        if (type == TypeOfTerms.OnLogin)
        {
            AppRoot.Instance.termsOnLoginAccepted = !AppRoot.Instance.termsOnLoginAccepted;
            transform.GetChild(0).gameObject.SetActive(AppRoot.Instance.termsOnLoginAccepted);
        }
        if (type == TypeOfTerms.OnBuy)
        {
            AppRoot.Instance.termsBeforeBuyAccepted = !AppRoot.Instance.termsBeforeBuyAccepted;
            transform.GetChild(0).gameObject.SetActive(AppRoot.Instance.termsBeforeBuyAccepted);
        }
        if (type == TypeOfTerms.OnSignUp)
        {
            AppRoot.Instance.termsOnSignUpAccepted = !AppRoot.Instance.termsOnSignUpAccepted;
            transform.GetChild(0).gameObject.SetActive(AppRoot.Instance.termsOnSignUpAccepted);
        }
    }
}

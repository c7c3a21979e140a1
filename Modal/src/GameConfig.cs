/*
 * Keeps player settings in PlayerPrefs behind static properties and runs the purchase flow.
 * TryPurchaseGame wraps the callback overload of OpenPurchaseDialog in a promise. That overload
 * adds a one-shot listener to OnPurchaseDialogFinish, then opens either a Yes/No message in the
 * editor or purchaseDialogAction on a device. Whatever handles the dialog must call
 * PurchaseDialogFinish, which stores the purchase on success and raises the event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Modal;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;
using RSG;


public class GameConfig{

    public static Action purchaseDialogAction;
    public static event UnityAction<bool> OnPurchaseDialogFinish;

    public static float musicVol
    {
        // Reads 0 until a value has been stored.
        get { return PlayerPrefs.GetFloat("musicVol"); }
        set { PlayerPrefs.SetFloat("musicVol", value); }
    }
    public static float sfxVol
    {
        get { return PlayerPrefs.GetFloat("sfxVol"); }
        set { PlayerPrefs.SetFloat("sfxVol", value); }
    }
    public static ControllerType controllerType
    {
        get
        {
            ControllerType defaultController = (Application.isMobilePlatform)? 
                ControllerType.TouchScreen : ControllerType.Keyboard;

            // The stored integer is cast straight back to the enum; without a key, mobile
            // platforms get TouchScreen and all others Keyboard.
            if (PlayerPrefs.HasKey("controllerType"))
                return (ControllerType)PlayerPrefs.GetInt("controllerType");

            return defaultController;
        }

        set { PlayerPrefs.SetInt("controllerType",(int)value); }
    }
    public static bool purchased
    {
        // Purchase state is only the key's presence; the stored string is never read.
        get { return PlayerPrefs.HasKey("purchased"); }
        private set
        {
            PlayerPrefs.SetString("purchased", value.ToString());
        }
    }

    private static void OpenPurchaseDialog()
    {
        if(purchased)
        {
            throw new Exception("O jogo já foi comprado");
        }

        if (Application.isEditor)
        {
            new Message("Purchase simulation", string.Empty, MessageType.YesNo).
                Show().SetOnOk(() => PurchaseDialogFinish(true)).
                SetOnCancel(() => PurchaseDialogFinish(false));
        }
        else
        {
            // With no action registered on a device the event is never raised, so a pending
            // callback or promise does not complete.
            if (purchaseDialogAction == null)
            {
                Debug.Log("Não há nenhuma ação registrada para isso");
                return;
            }

            purchaseDialogAction();
        }
    }
    public static void OpenPurchaseDialog(UnityAction<bool> callback)
    {
        //Aplica o listener ao evento global de compra
        UnityAction<bool> onFinish=null;
        // Declared as null first so the lambda can remove itself after the first result, which
        // makes each listener fire once.
        onFinish = new UnityAction<bool>((sucess)=> {
            callback(sucess);
            OnPurchaseDialogFinish -= onFinish;
        });

        // Subscribed before opening, so a dialog that finishes synchronously still reaches the
        // callback.
        OnPurchaseDialogFinish += onFinish;
        OpenPurchaseDialog();

    }
    public static IPromise TryPurchaseGame()
    {
        var p = new Promise();

        OpenPurchaseDialog((sucess) => {
            if(sucess){ p.Resolve(); }
            else{ p.Reject(new Exception("Jogador rejeitou pedido de compra")); }});

        return p;
    }
    public static void PurchaseDialogFinish(bool sucess)
    {
        if (sucess)
            purchased = true;

        if (OnPurchaseDialogFinish != null)
            OnPurchaseDialogFinish(sucess);
    }

}

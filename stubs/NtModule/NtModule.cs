// Plain stand-in for the native sign-in, platform and billing SDK bridge (NtModule): sign-in goes through the game's own local login window, billing answers unpaid.
using UnityEngine;
using Json;

/// <summary>
/// Added with AddComponent("NtModule"); the local login window answers through the message
/// "_OnLogin" sent to this object. Only the local sign-in (localLogin) exists here.
/// </summary>
public class NtModule : MonoBehaviour
{
    public delegate void PLogin(JsonObject loginResult);
    public delegate void PSwitchAccount(JsonObject loginResult);
    public delegate void POpenLogin();
    public delegate string PGetNickName();
    public delegate void PBuyProduct(JsonObject buyResult);

    public event PLogin OnLogin;
    public event PSwitchAccount OnSwitchAccount;
    public event POpenLogin OnOpenLogin;
    public event PGetNickName OnGetNickName;
    public event PBuyProduct OnBuyProduct;

    /// <summary>
    /// Sign in through the game's own login window (OnOpenLogin) instead of a platform SDK.
    /// </summary>
    public bool localLogin;

    private bool mInitialized;
    private JsonProperty mProducts;
    private JsonObject mSession;
    private bool mSwitching;
    private bool mTestPayments;

    /// <summary>
    /// True once startup has run.
    /// </summary>
    public bool initialized
    {
        get { return mInitialized; }
    }

    /// <summary>
    /// The products of the last getProductInfo (ProductID, Title, PriceWithUnit); null before.
    /// </summary>
    public JsonProperty Products
    {
        get { return mProducts; }
    }

    public static void setAwake()
    {
    }

    public static bool isWifiActive()
    {
        return false;
    }

    public static void clearMemory()
    {
    }

    public static void exitDialog()
    {
        Debug.Log("NtModule: exit dialog");
    }

    public static void dialog(string title, string text, bool exit)
    {
        Debug.Log("NtModule: dialog " + title + ": " + text + (exit ? " (exit)" : string.Empty));
    }

    public void startup(string json)
    {
        mInitialized = true;
    }

    /// <summary>
    /// With a session held, raises OnLogin with it again (a reconnect's login("{}")); otherwise
    /// the local sign-in raises OnOpenLogin and the game opens its login window.
    /// </summary>
    public void login(string json)
    {
        if (mSession != null)
        {
            RaiseLogin(mSession);
        }
        else if (localLogin)
        {
            if (OnOpenLogin != null)
            {
                OnOpenLogin();
            }
        }
        else
        {
            Debug.Log("NtModule: no platform sign-in in the stand-in");
        }
    }

    /// <summary>
    /// Forgets the session and signs in anew; the result comes through OnSwitchAccount.
    /// </summary>
    public void switchAccount(string json)
    {
        mSession = null;
        mSwitching = true;
        login(json);
    }

    public bool isLogined()
    {
        return mSession != null;
    }

    /// <summary>
    /// Sent by the local login window: {Error, Username, Password, SessionID}. An empty Error
    /// keeps the session.
    /// </summary>
    public void _OnLogin(string json)
    {
        JsonObject message = new JsonObject(json);
        JsonObject result = new JsonObject();
        result["Error"] = new JsonProperty(message["Error"].Value);
        result["Username"] = new JsonProperty(message["Username"].Value);
        result["Password"] = new JsonProperty(message["Password"].Value);
        result["SessionID"] = new JsonProperty(message["SessionID"].Value);
        if (result["Error"].Value == string.Empty)
        {
            mSession = result;
        }
        RaiseLogin(result);
    }

    public bool canMakePayments()
    {
        return mTestPayments;
    }

    /// <summary>
    /// Takes {"data":[{"ProductID", "Price"}, ...]}. Without test payments no product is offered.
    /// </summary>
    public void getProductInfo(string json)
    {
        JsonProperty products = new JsonProperty();
        if (mTestPayments)
        {
            foreach (JsonProperty item in new JsonObject(json)["data"].Items)
            {
                JsonObject product = new JsonObject();
                product["ProductID"] = new JsonProperty(item["ProductID"].Value);
                product["Title"] = new JsonProperty(item["ProductID"].Value);
                product["PriceWithUnit"] = new JsonProperty(item["Price"].Value);
                products.Add(product);
            }
        }
        mProducts = products;
    }

    /// <summary>
    /// Without test payments the purchase fails at once with an error the game shows.
    /// </summary>
    public void buyProduct(string productID, string orderSerial)
    {
        JsonObject result = new JsonObject();
        if (mTestPayments)
        {
            result["Error"] = new JsonProperty(string.Empty);
            result["Receipt"] = new JsonProperty("TEST:" + productID + ":" + orderSerial);
        }
        else
        {
            result["Error"] = new JsonProperty("充值功能暂时未开放");
            result["Receipt"] = new JsonProperty(string.Empty);
        }
        result["OrderSerial"] = new JsonProperty(orderSerial);
        if (OnBuyProduct != null)
        {
            OnBuyProduct(result);
        }
    }

    public void enterAppBBS()
    {
        Debug.Log("NtModule: enter app BBS");
    }

    public void enterFeedBack()
    {
        Debug.Log("NtModule: enter feedback");
    }

    public void enterPlatform()
    {
        Debug.Log("NtModule: enter platform");
    }

    /// <summary>
    /// Only a test calls this: billing then answers as a store that takes payments.
    /// </summary>
    public void EnableTestPayments()
    {
        mTestPayments = true;
    }

    private void RaiseLogin(JsonObject result)
    {
        bool switching = mSwitching;
        mSwitching = false;
        if (switching)
        {
            if (OnSwitchAccount != null)
            {
                OnSwitchAccount(result);
            }
        }
        else if (OnLogin != null)
        {
            OnLogin(result);
        }
    }
}

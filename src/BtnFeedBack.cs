using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the device's mail app through a mailto link, with a subject that carries the app version
/// and platform and an empty body.
/// </summary>
public class BtnFeedBack : BtnBase {

    override
    public void OnButtonClick()
    {
        base.OnButtonClick();

        string To = "contact@gamestudio.example";
        string platform = "Android";

        string subject = "Tap On Time V" + Application.version + " " + platform;
        string body = string.Empty;

        SendEmail(To,subject,body);
    }

    public void  SendEmail (string email,string subject,string body) {
		subject = MyEscapeURL(subject);
		body = MyEscapeURL(body);
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	private string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}


}

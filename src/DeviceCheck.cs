/*
 * Unity component that, on Start, loads the Bootstrap scene when the device check passes and
 * otherwise fills a popup with an unsupported-device notice in the system language and shows it.
 * Spanish, French and German have their own texts, and every other language gets English. Refund
 * opens the support page and then quits the application, and GetIOSVersion parses the major OS
 * version from the system string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeviceCheck : MonoBehaviour {

	//popup
	public GameObject popupPanel;
	/// <summary>
	/// Labels written by Start before the popup panel is activated.
	/// </summary>
	public UILabel header;
	public UILabel message;
	public UILabel buttonLabel;

	//error message
	private static readonly string contactWebpage = "http://support.example/unsupported-device-ios/";
	//error message (English)
	private static readonly string errorHeader = "Your Device Is Not Supported";
	private static readonly string errorBody = "Requires 1 GB RAM to run properly.\n\nNot compatible with iPod Touch (Gen 1-5), or the original iPad Mini, iPad, iPad 2.\n\nR.B.I. Baseball 17 is ONLY compatible with the following devices: iPad 3, 4, Air, Air 2, Pro, and Mini 2, 3, 4; iPhone 5, 5c, 5s, 6, 6 Plus, 6s and 6s Plus.\n\nTo request a refund, tap the button below.";
	private static readonly string errorBtn = "REQUEST REFUND";
	//error message (Spanish)
	private static readonly string errorHeaderSpanish = "Tu Dispositivo No Es Compatible";
	private static readonly string errorBodySpanish = "Requiere 1 GB de RAM para ejecutarse correctamente.\n\nNo compatible con iPod Touch (generaciones 1-5) ni con iPad Mini original, iPad o iPad 2.\n\nR.B.I. Baseball 17 SOLO es compatible con los siguientes dispositivos: iPad 3, 4, Air, Air 2, Pro y Mini 2, 3, 4; iPhone 5, 5c, 5s, 6, 6 Plus, 6s y 6s Plus.\n\nPara solicitar un reembolso, toca el botón de abajo.";
	private static readonly string errorBtnSpanish = "SOLICITAR REEMBOLSO";
	//error message (French)
	private static readonly string errorHeaderFrench = "Votre Appareil N'est Pas Pris En Charge";
	private static readonly string errorBodyFrench = "Nécessite 1 Go de mémoire vive pour bien fonctionner.\n\nIncompatible avec l'iPod touch (générations 1 à 5), l'iPad Mini d'origine, l'iPad et l'iPad 2.\n\nR.B.I. Baseball 17 est UNIQUEMENT compatible avec les appareils suivants : iPad 3, 4, Air, Air 2, Pro et Mini 2, 3, 4; iPhone 5, 5c, 5s, 6, 6 Plus, 6s et 6s Plus.\n\nPour demander un remboursement, appuyez sur le bouton ci-dessous.";
	private static readonly string errorBtnFrench = "DEMANDER UN REMBOURSEMENT";
	//error message (German)
	private static readonly string errorHeaderGerman = "Das Gerät Wird Nicht Unterstützt";
	private static readonly string errorBodyGerman = "Benötigt 1GB RAM, um korrekt zu funktionieren.\n\nNicht kompatibel mit iPod Touch (Gen 1-5) oder dem ursprünglichen iPad Mini, iPad, iPad 2.\n\nR.B.I. Baseball 17 ist NUR mit den folgenden Geräten kompatibel: iPad 3, 4, Air, Air 2, Pro und Mini 2, 3, 4; iPhone 5, 5c, 5s, 6, 6 Plus, 6s und 6s Plus.\n\nUm eine Rückerstattung anzufordern, bitte die Taste unten antippen.";
	private static readonly string errorBtnGerman = "RÜCKERSTATTUNG ANZUFORDERN";
	
	void Start () {

		if (IsSupportedDevice())
		{
			LoadBootstrapScene();
		}
		else
		{
			// The enum name, such as "Spanish" for SystemLanguage.Spanish, is compared as a
			// string; any language not matched below gets the English text.
			string systemLanguage = Application.systemLanguage.ToString();
			// Spanish message
			if(systemLanguage == "Spanish")
			{
				// load resources
				header.text = errorHeaderSpanish;
				message.text = errorBodySpanish;
				buttonLabel.text = errorBtnSpanish;
			}
			// French message
			else if(systemLanguage == "French")
			{
				// load resources
				header.text = errorHeaderFrench;
				message.text = errorBodyFrench;
				buttonLabel.text = errorBtnFrench;
			}
			// German message
			else if(systemLanguage == "German")
			{
				// load resources
				header.text = errorHeaderGerman;
				message.text = errorBodyGerman;
				buttonLabel.text = errorBtnGerman;
			}
			else
			{
				header.text = errorHeader;
				message.text = errorBody;
				buttonLabel.text = errorBtn;			
			}
			// The panel is shown only after all three labels hold the chosen language.
			popupPanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// Returns the major version number from SystemInfo.operatingSystem, trying the "iPhone OS "
	/// prefix first and then "iOS ". For "iOS 11.2" the first pass leaves "iOS 11", which fails to
	/// parse, so version becomes 0 and the second pass yields 11. TryParse writes 0 on failure, so
	/// a string that never parses returns 0, not -1.
	/// </summary>
	public static float GetIOSVersion()
	{
		float version = -1;
		string versionStr = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
		string[] nums = versionStr.Split('.');
		float.TryParse(nums[0],out version);
		
		if(version <= 0)
		{
			versionStr = SystemInfo.operatingSystem.Replace("iOS ", string.Empty);
			nums = versionStr.Split('.');
			float.TryParse(nums[0],out version);
		}
		
		return version;
	}

	private bool IsSupportedDevice()
	{
		return true;
	}

	private void LoadBootstrapScene()
	{
		SceneManager.LoadScene("Bootstrap");
	}

	public void Quit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Opens the support page first and then quits, because quitting ends the app.
	/// </summary>
	public void Refund()
	{
		Application.OpenURL(contactWebpage);
		Quit();
	}
}

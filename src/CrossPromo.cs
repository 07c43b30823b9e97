/*
 * Shows a cross-promotion panel. Start hides the panel's CanvasGroup, downloads an XML game list
 * from a platform-specific URL and, on success, passes the games/game nodes to ProcessGames. The
 * chosen game's text goes into the PromoText label. setThumb then downloads the thumbnail into
 * PromoImage and makes the panel visible. goPromoGame opens the chosen game's link, so it relies
 * on a game having been picked first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using UnityEngine.UI;


public class CrossPromo : MonoBehaviour {
	public class PromoModel{
		public int id;
		public string promoText;
		public string thumb;
		public string link;
	}

    public static CrossPromo Instance;

    private int id;
	private string promoText;
	private string thumbURL;
	private string link;
	private string crossPromoXMLUrlIOS = "http://promo.example/pro/onemb.xml";
	private string crossPromoXMLUrlWeb = "http://promo.example/pro/onemb.xml";
	private string crossPromoXMLUrlAndroid = "http://promo.example/pro/onemb.xml";

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    IEnumerator Start () {
		// The panel stays invisible until a thumbnail has loaded.
		GetComponent<CanvasGroup>().alpha = 0f;
		WWW www;
		if(Application.platform == RuntimePlatform.Android){
			www = new WWW(crossPromoXMLUrlAndroid);
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			www = new WWW(crossPromoXMLUrlIOS);
		}else{
			www = new WWW(crossPromoXMLUrlWeb);
		} 
		yield return www;

		if(www.error == null){
			Debug.Log("Loaded following XML " + www.text);
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, any external resources named in the XML are not fetched while
			// parsing.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.text);

			XmlNodeList nodes;
			nodes = xmlDoc.SelectNodes("games/game");
			ProcessGames(nodes);
		}else{
			Debug.Log("ERROR: " + www.error);
		}

	}
	
	void ProcessGames(XmlNodeList nodes){
		// Range(1f, 3.99f) floored gives 1, 2 or 3. For example, 2.7 becomes 2.
		double randomNum = Math.Floor(UnityEngine.Random.Range(1f, 3.99f));
		foreach(XmlNode node in nodes){
			// Matches on the id attribute and not on list position. If no node has the drawn id,
			// nothing is shown. If several nodes share it, the last one's fields remain.
			if(randomNum == Convert.ToInt16(node.Attributes.GetNamedItem("id").Value)){
				promoText = node.SelectSingleNode("promoText").InnerText;
				thumbURL = node.SelectSingleNode("thumbURL").InnerText;
				link = node.SelectSingleNode("Link").InnerText;

				GameObject.Find("PromoText").GetComponent<Text>().text = promoText;
				StartCoroutine("setThumb");
			}
		}
	}

	void PickGame(XmlNodeList nodes){
		List<PromoModel> promoList = new List<PromoModel>();
		foreach(XmlNode node in nodes){
			string linkTest = node.SelectSingleNode("Link").InnerText;
			// Drops entries whose link contains this game's GAME_ID.
			if(!linkTest.Contains(KittyConstants.GAME_ID)){
				PromoModel pm = new PromoModel();
				pm.id = Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
				pm.link = node.SelectSingleNode("Link").InnerText;
				pm.promoText = node.SelectSingleNode("promoText").InnerText;
				pm.thumb = node.SelectSingleNode("thumbURL").InnerText;
				promoList.Add(pm);
			}
		}

		if(promoList.Count > 0){
			// The float Range includes its maximum, so floor gives 1 to Count-1, and Count only
			// when the draw lands exactly on it. With 3 entries the result is usually 1 or 2. The
			// value is compared with model.id, not with a list index.
			double randomNum = Math.Floor(UnityEngine.Random.Range(1f, promoList.Count));
			foreach(PromoModel model in promoList){
				Debug.Log(randomNum + " == " + model.id);
				if(randomNum == model.id){
					promoText = model.promoText;
					thumbURL = model.thumb;
					link = model.link;
					StartCoroutine("setThumb");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Starts from thumbURL as set by ProcessGames or PickGame. Those methods start it by name, so
	/// the method name must stay unchanged.
	/// </summary>
	IEnumerator setThumb() {
		print ("setting thumb image");
		WWW www = new WWW(thumbURL);
		print ("loading thumb image "+www.progress);
		yield return www;
		// A failed download leaves the promo hidden.
		if(www.error != null){
			yield break;
		}
		print ("thumb done loading.. setting now");
		GameObject.Find("PromoImage").GetComponent<RawImage>().texture = www.texture;
		GetComponent<CanvasGroup>().alpha  = 1f;
	}
	
	/// <summary>
	/// link is null until a game has been chosen.
	/// </summary>
	public void goPromoGame(){
		print ("Going to promoted game.");
		Application.OpenURL(link);
	}
}

/*
 * Holds one in-game email. Its text comes from the static textManager by TrescID, gets the order
 * payment put in by string.Format, and is wrapped to textManager.MaxLineLength. The first two
 * lines become sender and topic, and the rest becomes the body. Replies use the IDs with "_POS" or
 * "_NEG" added. Unlock state can come from a PlayerPrefs key named after the object. The inspector
 * value is captured on the first isUnlocked call so reset can restore it. textManager must be
 * assigned before any text getter runs.
 */
using System;
using UnityEngine;

public class Email : MonoBehaviour
{
	
	/// <summary>
	/// 2 means the initial Unlocked value is not captured yet; 1 means it was true and 0 means it
	/// was false.
	/// </summary>
	private int unlockedCopy = 2;
	
	public bool Unlocked = true;
	
	public string TrescID;
	
	public string PictureName;
	
	public bool isReply;
	
	public bool isPhoto;
	
	public int WarunekWyslanychDzbankow;
	
	public int WarunekSprzedanychDzbankow;
	
	public int KasaZaZamowienie;
	
    [HideInInspector]
	public float MaxDlugoscNew;
	
	public static TextManager textManager;
	
	private string From = string.Empty;
	
	private string Topic = string.Empty;
	
	private string Tresc = string.Empty;

	// Use this for initialization
	private void Start()
	{ 
		this.MaxDlugoscNew = 0f;
	}
	
	/// <summary>
	/// Restores Unlocked to its captured value and re-arms the capture. Before any capture it sets
	/// Unlocked to false.
	/// </summary>
	public void reset(){
		if(unlockedCopy==1){
			Unlocked = true;
		}else{
			Unlocked = false;
		}
		unlockedCopy = 2;
	}
	
	public bool isUnlocked()
	{
		if(unlockedCopy==2){
			if(Unlocked){
				unlockedCopy =1;
			}else{
				unlockedCopy =0;
			}
		}
		if (!this.Unlocked) {
			
							// The PlayerPrefs value must be exactly 1 to unlock. Once Unlocked is
							// true, the key is no longer read.
							if(PlayerPrefs.GetInt(transform.name, 0) == 1) {
									this.Unlocked = true;
							}else
									this.Unlocked = false;

		}
		return this.Unlocked;
	}
	
	public void SaveIt()
	{
					
							PlayerPrefs.SetString("mail_save", this.Dzbanek);

	}
	
	public string getTresc()
	{
		this.MailParser();
		return this.Tresc;
	}
	
	public string getFrom()
	{
		this.MailParser();
		return this.From;
	}
	
	public string getTopic()
	{
		this.MailParser();
		return this.Topic;
	}

	
	public string Dzbanek
	{
		get
		{
			return this.GetText("dzbanek");
		}
	}
	
	public string GetText(string file_name)
	{
		string name = gameObject.name;
		// Always reads from the English folder, whatever the language, with a path such as
		// _emails/English/<object name>/dzbanek.
		string res_path = "_emails/English/" + name + "/" + file_name;
		return ((TextAsset)Resources.Load(res_path)).text;
	}
	
	public void MailParser()
	{
		// Each of the three getters reruns the full parse.
		string email_tresc = textManager.GetStringByID(this.TrescID);
		
		email_tresc = this.Parser(email_tresc,true);
		
		string[] linie = email_tresc.Split(new char[] { '\n' });
		// Text with fewer than two lines throws IndexOutOfRangeException here.
		this.From = linie[0];
		this.Topic = linie[1];
		this.Tresc = string.Empty;
		for (int i = 2; i < linie.Length; i++)
		{
			this.Tresc = this.Tresc + linie[i] + '\n';
		}
	}


	public string Parser(string TextToParse,bool checkFromTopic) {

		string tekst = string.Empty;
	


		int ilelini = 0;

		// Literal braces in the text must be valid format items, or string.Format throws
		// FormatException.
		TextToParse = string.Format(TextToParse,KasaZaZamowienie);

		string[] linie = TextToParse.Split(new char[] { '\n' });

		
		foreach (string linia in linie) {

			bool special = false;

			// These two contact lines are never wrapped, whatever their length.
			if (linia == "http://forum.studio.example" || linia == "support@studio.example") {
				special = true;
			}

			// With checkFromTopic, the sender and topic lines are kept whole.
			if (ilelini < 2 && checkFromTopic) { 

					tekst = tekst + linia + '\n';
				
			} else 
			if (linia.Length <= textManager.MaxLineLength || special) {

                    tekst = tekst + linia + '\n';
				
			} else {
				//podziel
				string do_rozbicia = linia;
				while (do_rozbicia.Length > textManager.MaxLineLength) {

					
					string len_string = do_rozbicia.Substring(0, textManager.MaxLineLength);
					
					// For example, with MaxLineLength 10 and the line "hello big world", index 10
					// is 'w'. The loop then finds the space at index 9, emits "hello big", and
					// leaves "world", which is appended whole.
					if (do_rozbicia[textManager.MaxLineLength] == ' ' || do_rozbicia[textManager.MaxLineLength] == '\n') {
						tekst = tekst + len_string + '\n';


						if (do_rozbicia[textManager.MaxLineLength] == ' ') {
							do_rozbicia = do_rozbicia.Substring(textManager.MaxLineLength+1);
						} else { 
							do_rozbicia = do_rozbicia.Substring(textManager.MaxLineLength);
						}
					} else { //wytnij w miejscu spacji
						int i;
						for (i = len_string.Length - 1; i >= 0; i--) {
							if (len_string[i] == ' ') {
								tekst = tekst + len_string.Substring(0, i) + '\n';
								
								do_rozbicia = do_rozbicia.Substring(i+1);
								break;
							}
						}
						//nie udało się znaleźć spacji > wytnij na max dlugosci
						if (i < 0) {
							tekst = tekst + len_string + '\n';	
							if (do_rozbicia[textManager.MaxLineLength] == ' ') {
								do_rozbicia = do_rozbicia.Substring(textManager.MaxLineLength+1);
							} else { 
								do_rozbicia = do_rozbicia.Substring(textManager.MaxLineLength);
							}
						}
					}
				}
				
				if (do_rozbicia.Length > 0) {
					tekst = tekst + do_rozbicia + '\n';
				}
			}
			ilelini++;
		}
		return tekst;
	}

	public string getOdpowiedz()
	{
		string re_tresc = textManager.GetStringByID(this.TrescID + "_POS");
		return this.Parser(re_tresc,false);
	}
	
	public string getOdpowiedzNegatywna()
	{
		string re_tresc = textManager.GetStringByID(this.TrescID + "_NEG");
		return this.Parser(re_tresc,false);
	}
	
	


}

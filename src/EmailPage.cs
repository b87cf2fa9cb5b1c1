/*
 * Shows one mail at a time from Inventory.instance.mailbox, indexed by current from 0 to
 * SaveGame.MaxMail, with next and previous navigation and an optional reply text. Start builds the
 * message-number format string, and OpenNormal jumps to the newest mail. UpdateMailView then fills
 * every text field, sizes the body slider and enables the navigation buttons by position. Viewing
 * any mail marks all of them read and, one second later, sets the FirstEmail and ReplyEmail flags.
 */
using System;
using UnityEngine;

public class EmailPage : MonoBehaviour {
	public GameObject Picture;
	public TextMesh From;
	public TextMesh Topic;
	public TextMesh Body;
	public TextMesh Reply;
	public TextMesh MessageNumber;
	public GameObject NextButton;
	public GameObject PrevButton;
	public GameObject ExitButton;
	public EmailSlider BodySlider;
	public EmailSlider ReplySlider;
    private string messnum_org;
	private int current;
	private int max_mail;
	private bool normal_mode;
	
	// Use this for initialization
	void Start () {
		max_mail = SaveGame.MaxMail;
        messnum_org = MessageNumber.text;
        // Appends the format slots when they are missing, so "Message" becomes "Message {0}/{1}"
        // for the String.Format call below.
        if (messnum_org.LastIndexOf("{0}/{1}") == -1)
        {
            messnum_org = messnum_org + " {0}/{1}";
        }
        current = max_mail;
		normal_mode = true;
	}
	
	void OpenNormal () {
		
			normal_mode = true;
			ExitButton.SetActiveRecursively(true);
			// UpdateMailView re-enables both buttons and then hides them only at the ends, so
			// opening on the newest mail still shows Prev when MaxMail is above 0.
			NextButton.SetActiveRecursively(false);			
			PrevButton.SetActiveRecursively(false);
			Reply.gameObject.SetActiveRecursively(false);
			current = SaveGame.MaxMail;			
			UpdateMailView();
					
	}
			
	private void UpdateMailView(){
		// Each view schedules its own delayed call, so fast navigation queues several.
		Invoke("FirstMailHelper", 1f);			
		
		SaveGame.ReadedMail = SaveGame.MaxMail;	
		BodySlider.Rewind();
		ReplySlider.Rewind();
		Email part = Inventory.instance.mailbox.getMail(current);
		
		String tresc = part.getTresc();
		System.Text.RegularExpressions.Regex myRegex = new System.Text.RegularExpressions.Regex(@"\n", System.Text.RegularExpressions.RegexOptions.Multiline);		
		System.Text.RegularExpressions.MatchCollection nowe_linie = myRegex.Matches(tresc);

		// Scroll length is (newlines − 7, clamped to 0–1000, + 0.09) × 0.14; for example 10
		// newlines give 3.09 × 0.14 = 0.4326, and 7 or fewer give 0.0126.
		part.MaxDlugoscNew = (Mathf.Clamp(nowe_linie.Count - 7, 0.0f,1000.0f) + 0.09f) *0.14f;
		
		BodySlider.SetMaxLen(part.MaxDlugoscNew);
		ReplySlider.SetMaxLen(0.25500003f);
		
		From.text = part.getFrom();
		From.font = TextManager.instance.getMailFont();
		From.renderer.material = TextManager.instance.getMailMaterial();
		
		Topic.text = part.getTopic();
		Topic.font = TextManager.instance.getMailFont();
		Topic.renderer.material = TextManager.instance.getMailMaterial();
		
		String tekst = part.getTresc();
		Body.text = tekst;
		Body.font = TextManager.instance.getMailFont();
		Body.renderer.material = TextManager.instance.getScrollMaterial();

        // An older mail or isMailReplied 1 shows the positive reply. The negative reply is reached
        // only on the newest mail with isMailReplied -1.
        if (SaveGame.isMailReplied == 1 || current < SaveGame.MaxMail)
        {
            if (part.isReply)
            {
                Reply.gameObject.SetActiveRecursively(true);
                tekst = part.getOdpowiedz();
                Reply.text = tekst;
            }
            else
            {
                Reply.gameObject.SetActiveRecursively(false);
            }
        }
        else if (SaveGame.isMailReplied == -1 || current < SaveGame.MaxMail)
        {
            if (part.isReply)
            {
                Reply.gameObject.SetActiveRecursively(true);
                tekst = part.getOdpowiedzNegatywna();
                Reply.text = tekst;
            }
            else
            {
                Reply.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            Reply.gameObject.SetActiveRecursively(false);
        }
		Reply.font = TextManager.instance.getMailFont();
		Reply.renderer.material = TextManager.instance.getScrollMaterial();
		
		// The picture is loaded from Resources under "_emails/" plus PictureName.
		Picture.renderer.sharedMaterial.SetTexture("_MainTex", (Texture2D)Resources.Load("_emails/"+  part.PictureName));
		
		max_mail = SaveGame.MaxMail;
		// The counter is shown 1-based, so current 0 with MaxMail 4 reads "1/5".
		MessageNumber.text = String.Format(messnum_org,current + 1, max_mail + 1);

		NextButton.SetActiveRecursively(true);
		PrevButton.SetActiveRecursively(true);

		if(current == 0){
			PrevButton.SetActiveRecursively(false);
		}
		
		if(current == max_mail){
			NextButton.SetActiveRecursively(false);
		}
		
	}
	
	private void NextMail(){
		current++;
		// The clamp keeps the index in 0..max_mail, so a call at either end re-renders the same
		// mail.
		current = Mathf.Clamp(current, 0,max_mail);
		UpdateMailView();
	}
	
	private void PrevMail(){
		current--;
		current = Mathf.Clamp(current, 0,max_mail);
		UpdateMailView();
	}
	
	
	private void FirstMailHelper(){
		SaveGame.FirstEmail = 1;
		SaveGame.ReplyEmail = 0;
	}

}

/*
 * Keeps the ordered list of unlocked emails in PlayerPrefs as comma-terminated indices, such as
 * "0,3,1,", with a count under MailBox_MailsNo. The SaveGame demo flag decides whether indices
 * refer to DemoMails or Mails. When the count is zero, the list is seeded from entries that report
 * themselves unlocked. AddMail appends, InsertAfterCurrentMail inserts after the current position,
 * and getMail maps a list position back to an Email.
 */
using UnityEngine;

public class MailBox : MonoBehaviour {

	public Email[] Mails;
	public Email[] DemoMails;

	public static MailBox instance; 
	// Use this for initialization
	void Start () 
	{	
		instance = this;
		if (SaveGame.instance!=null)
		{
			createMailList ();
		}
	}
	
	void createMailList()
	{
		// Seeding runs only while the stored count is zero, so repeated calls from getMailsNo add
		// no duplicates once something has been added.
		if (MailsNo == 0)
		{
			if (SaveGame.instance.Demo)
			{
				for(int i=0; i<DemoMails.Length; i++)
				{
					if(DemoMails[i].isUnlocked())
					{
						AddMail(DemoMails[i].transform.name);
					}
				}
			}
			else
			{
				for(int i=0; i<Mails.Length; i++)
				{
					if(Mails[i].isUnlocked())
					{
						AddMail(Mails[i].transform.name);
					}
				}
			}
		}
	}
	
	public static int MailsNo {
		get
		{
			return PlayerPrefs.GetInt("MailBox_MailsNo",0);
		}
		set
		{
			PlayerPrefs.SetInt("MailBox_MailsNo", value);
		}
	}

	public int FindMailIndexByName(string aMailName)
	{
		if (SaveGame.instance.Demo)
		{
			for(int i=0; i<DemoMails.Length; i++)
			{
				if(DemoMails[i].transform.name == aMailName)
					return i;
			}
		}
		else
		{
			for(int i=0; i<Mails.Length; i++)
			{
				if(Mails[i].transform.name == aMailName)
					return i;
			}
		}
		return -1;
	}

	public void AddMail(string aMailName)
	{
		int index = FindMailIndexByName(aMailName);
		if (index!=-1)
		{
			string ue = PlayerPrefs.GetString("UnlockedEmails");
			ue += index.ToString()+",";
			PlayerPrefs.SetString("UnlockedEmails", ue);
			MailsNo++;
			PlayerPrefs.SetInt(aMailName, 1);
			if (SaveGame.instance.Demo)
			{
				DemoMails[index].Unlocked = true;
			}
			else
			{
				Mails[index].Unlocked = true;
			}
		}
	}

	public void InsertAfterCurrentMail(string aMailName)
	{
		int index = FindMailIndexByName(aMailName);
		if (index!=-1)
		{
			if (SaveGame.instance.Demo)
			{
				DemoMails[index].Unlocked = true;
			}
			else
			{
				Mails[index].Unlocked = true;
			}
			string ue = PlayerPrefs.GetString("UnlockedEmails");
			print(ue);
			if (ue!=string.Empty)
			{
				int strID = 0;
				// Counts commas to find the end of entry number SaveGame.MaxMail. For example,
				// "0,1,2," with MaxMail 1 and index 5 becomes "0,1,5,2,". If the list is shorter,
				// nothing is inserted and the count is unchanged.
				for(int i=0; i<ue.Length;i++)
				{
					if (ue[i]==',')
					{
						if (strID==SaveGame.MaxMail)
						{
							ue = ue.Insert(i+1, index.ToString()+",");
							PlayerPrefs.SetString("UnlockedEmails", ue);
							MailsNo++;
							print(ue);
							break;
						}
						strID++;
					}
				}
			}
		}
	}
	
	public int getMailsNo()
	{
		createMailList ();
		return MailsNo; 
	}
	
	public Email getMail(int aIndex)
	{
		string ue = PlayerPrefs.GetString("UnlockedEmails");
		if (ue != string.Empty)
		{	
			string strID = string.Empty;
			int endID = 0;
			// Digits build up until a comma. At the aIndex-th comma they are parsed as the array
			// index, so "0,3,1," with aIndex 1 gives 3. Without a match, the position itself stays
			// as the index.
			for(int i=0; i<ue.Length;i++)
			{
				if (ue[i]==',')
				{
					if (endID == aIndex)
					{
						aIndex = int.Parse(strID);
						break;
					}
					else
					{
						strID = string.Empty;
						endID++;
					}
				}
				else
				{
					strID+=ue[i];
				}
			}
		}
		else
		{
			// An empty list falls back to the first entry of the active array.
			aIndex = 0;
		}
		if (SaveGame.instance.Demo)
		{
			return DemoMails[aIndex];
		}
		return Mails[aIndex];
	}

	public Email getCurrentMail()
	{
		return getMail (SaveGame.MaxMail );
	}

	public void UnlockMail(int aIndex)
	{
		if (SaveGame.instance.Demo)
		{
			DemoMails[aIndex].Unlocked = true;
		}
		else
		{
			Mails[aIndex].Unlocked = true;
		}
	}

	public void ResetAll()
	{
		if (SaveGame.instance.Demo)
		{
			for (int i=0; i<DemoMails.Length; i++)
			{
				DemoMails[i].isUnlocked();
				DemoMails[i].reset();
			}
		}
		else
		{
			for (int i=0; i<Mails.Length; i++)
			{
				Mails[i].isUnlocked();
				Mails[i].reset();
			}
		}
	}
}

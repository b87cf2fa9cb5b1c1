/*
 * Keeps the main menu's buttons in step with the saved game state and drives the mail progression.
 * Start registers the static instance, caches the mail icon's FastGUITextureC and restores the
 * buy-full-version button. Update pulses that icon while is_new_mail is set. Every third frame it
 * also re-evaluates which buttons are shown, from SaveGame counters and flags, the Demo setting
 * and one PlayerPrefs key. onWlotEnd uses the cached icon, so it needs Start to have run first. It
 * advances SaveGame.MaxMail when the current mail's conditions are met, refreshes Inventory's
 * current mail and recomputes is_new_mail.
 */
using UnityEngine;

public class MainmenuPage : MonoBehaviour
{
    public GameObject CreateButton;
    public GameObject PageButton;
    public GameObject CollectionButton;
    public GameObject NewMail;
    public GameObject ShopButton;
    public GameObject BuyFull;
    public GameObject MoreGames;
    public GameObject PageTutorial;
    public GameObject PremiumContentButton;
    public GameObject ExitButton;
    public GameObject GameCenterButton;
    public GameObject GameCenterAchievementsButton;
    public GameObject Buyfullversion;

    /// <summary>
    /// Minimum SaveGame.MaxMail at which the premium content button may appear; it is compared with
    /// &gt;=.
    /// </summary>
    public int UnlockingPremiumContentQuest;
    public static MainmenuPage instance;

    /// <summary>
    /// Frame counter that runs 0, 1, 2 and then wraps, so the button refresh in Update runs once
    /// every three frames.
    /// </summary>
    int nthator;
    FastGUITextureC new_email;
    /// <summary>
    /// Upper bound on saved collection items before CreateButton is hidden. In the demo each
    /// refresh overwrites it with DemoIleSlotowKolekcji, so the inspector value holds only in the
    /// full version.
    /// </summary>
    public int max_dzbaneks=20;
    /// <summary>
    /// When true, Update pulses the mail icon. Only onWlotEnd sets it to true.
    /// </summary>
    bool is_new_mail;

	// Use this for initialization
	void Start ()
    {
        instance = this;

        new_email = (FastGUITextureC)NewMail.GetComponent(typeof(FastGUITextureC));
        is_new_mail = false;
        nthator = 0;

        // Same test as after a MaxMail increment in onWlotEnd, so the button comes back after a
        // reload.
        if (SaveGame.MaxMail > 4 && SaveGame.instance.Demo)
        {
            Buyfullversion.SetActiveRecursively(true);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (is_new_mail)
        {
            // Sin(t*6)/2 + 0.5 maps time into 0..1 with a period of 2π/6, about 1.05 s. For
            // example, at t = 0 the value is 0.5.
            new_email.UpdateColors(Mathf.Sin(Time.time*6)/2 + 0.5f);
        }

        nthator++;
        if (nthator >= 3)
        {
            nthator = 0;
            if (SaveGame.instance.getSavedDzbaneksNo() > 0)
            {
                CollectionButton.SetActiveRecursively(true);
            }
            else
            {
                CollectionButton.SetActiveRecursively(false);
            }

            if (SaveGame.TotalDzbaneksNo > 0)
            {
                PageButton.SetActiveRecursively(true);

                // Once PlayerPrefs "PageUsed" is 1 the tutorial is hidden. Nothing here turns it
                // back on.
                if (PlayerPrefs.GetInt("PageUsed", 0) == 1)
                {
                    PageTutorial.SetActiveRecursively(false);
                }
            }
            else { PageButton.SetActiveRecursively(false); }

            if (SaveGame.instance.Demo) { max_dzbaneks = SaveGame.instance.DemoIleSlotowKolekcji; }
            // The comparison is strict. With max 20, 20 saved items keep Create visible and 21
            // hide it. Create also stays hidden while SaveGame.FirstEmail is 0.
            if (SaveGame.instance.getSavedDzbaneksNo() > max_dzbaneks || SaveGame.FirstEmail==0)
            {
                CreateButton.SetActiveRecursively(false);
            }
            else
            {
                CreateButton.SetActiveRecursively(true);
            }


            if (SaveGame.getKapucha() == 0)
            {
                ShopButton.SetActiveRecursively(false);
            }
            else { ShopButton.SetActiveRecursively(true); }


           

            if (SaveGame.instance.Demo && SaveGame.TotalDzbaneksNo > 1)
            {
                BuyFull.SetActiveRecursively(true);
            }
            else { BuyFull.SetActiveRecursively(false); }

            // MoreGames may be left unassigned, so it alone is null-checked.
            if (MoreGames != null)
            {
                if (SaveGame.TotalDzbaneksNo > 1)
                {
                    MoreGames.SetActiveRecursively(true);
                }
                else
                {
                    MoreGames.SetActiveRecursively(false);
                }
            }

            // Switched off first and then on again if the condition holds, all in the same frame.
            // The result is that it is shown only in the full version, when IsAllItems() is 0 and
            // MaxMail has reached UnlockingPremiumContentQuest.
            PremiumContentButton.SetActiveRecursively(false);
            if (SaveGame.IsAllItems() == 0 && !SaveGame.instance.Demo && SaveGame.MaxMail >= UnlockingPremiumContentQuest)
            {
                PremiumContentButton.SetActiveRecursively(true);
            }

            // Both Game Center buttons are forced off on every refresh.
            GameCenterButton.SetActiveRecursively(false);
            GameCenterAchievementsButton.SetActiveRecursively(false);
        }
	}

    void onWlotEnd()
    {
        // A value of 1 stops the pulse at full strength before is_new_mail is recomputed below.
        new_email.UpdateColors(1f);

        // The last mail index is Length-1 of the build's list (DemoMails in the lite build), so
        // MaxMail never advances past it; reaching it goes to the else branch instead.
        if (SaveGame.MaxMail < (SaveGame.instance.Demo ? Inventory.instance.mailbox.DemoMails : Inventory.instance.mailbox.Mails).Length-1)
        {
            // The current mail's sent and sold thresholds must both be met. A mail flagged isReply
            // also needs SaveGame.isMailReplied to be 1.
            if (SaveGame.SentDzbaneksNo >= Inventory.instance.current_mail.WarunekWyslanychDzbankow && SaveGame.SoldDzbaneksNo >= Inventory.instance.current_mail.WarunekSprzedanychDzbankow)
            {
                if (SaveGame.isMailReplied == 1 || !Inventory.instance.current_mail.isReply)
                {
                    // Counters and the reply flag are cleared before MaxMail moves on, so the next
                    // mail's conditions count from zero.
                    SaveGame.SentDzbaneksNo = 0;
                    SaveGame.SoldDzbaneksNo = 0;
                    SaveGame.isMailReplied = 0;

                    SaveGame.MaxMail++;
                    print("SaveGame.isMailReplied(3)=" + SaveGame.isMailReplied);
                    print("SaveGame.MaxMail=" + SaveGame.MaxMail);

                    if (SaveGame.MaxMail > 4 && SaveGame.instance.Demo)
                    {
                        Buyfullversion.SetActiveRecursively(true);
                    }
                }
            }
        }
        else
        {
            //achivement
            if (!SaveGame.instance.Demo)
            {
                GameCenterObject.instance.SubmitAchievement("LCP_H05"); //przeczytaj ostatniego maila
            }
        }
        
        // Runs after MaxMail may have changed, so Inventory picks up the mail it now points at.
        Inventory.instance.UpdateCurrentMail();

        is_new_mail = false;
        // Mail counts as new while the highest unlocked mail differs from the last one read. The
        // first mail not yet opened, or a pending reply, also counts.
        if (SaveGame.MaxMail != SaveGame.ReadedMail)
        {
            is_new_mail = true;
        }

        if (SaveGame.FirstEmail == 0 || SaveGame.ReplyEmail == 1)
        {
            is_new_mail = true;
        }
    }
}

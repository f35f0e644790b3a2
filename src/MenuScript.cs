/*
 * Runs the menu layer of a billiards scene. It restores sound, cloth and aiming-ray preferences
 * from PlayerPrefs and writes them back. It switches between the start, play, menu and score bars,
 * and keeps at most one of four dialogs open at a time (settings, high scores, help, info),
 * tracked by pagemenu. StatoP's active state decides how the menu methods behave, and while it is
 * active each menu or dialog change sends a MsgMenu bool to Gcontrol. Help is a two-level page
 * tree: OpenHelpPage derives the current page from helpPage and helpLevl, and BackHelp walks back
 * up it.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// StatoP is only read through activeSelf here, except in Play, which activates it; its state
    /// picks between two behaviours in every menu method. Gcontrol is reached by name through
    /// SendMessage ("MsgMenu" with a bool, "Welcome" with 3), so a method with that exact name must
    /// exist on one of its components or Unity logs an error.
    /// </summary>
    public GameObject StatoP, Gcontrol;
    /// <summary>
    /// Flags held as ints where any value above 0 counts as on; they mirror the PlayerPrefs keys
    /// Sounds, ARay, BRay and CRay and change only in Start and SaveSettings.
    /// </summary>
    private int Snds, RayA = 1, RayB = 1, RayC = 1;
    /// <summary>
    /// Above 0 selects tappeto2 and sponda2, otherwise tappeto1 and sponda1; Start overwrites
    /// whatever the Inspector holds with the TCloth preference.
    /// </summary>
    public int Clth;
    public GameObject StartBar;
    public Image startPlay;
    public GameObject ScoreBar;
    public Image scoreBall;
    /// <summary>
    /// scoreMore and scoreBack are shown in turn: OpenMenu enables scoreBack and disables
    /// scoreMore, while CloseMenu, BackMenu and Play do the reverse.
    /// </summary>
    public Image scoreMore;
    public Image scoreBack;
    public GameObject PlayBar;
    public GameObject MenuBar;
    public GameObject MenuExit, MenuStop;
    public GameObject exitB;
    public GameObject statsB, settingsB;
    /// <summary>
    /// Shared backdrop image enabled by the settings and high-score dialogs and disabled when
    /// settings, high scores or info close.
    /// </summary>
    public Image Dialog;
    public GameObject settForm, okSett;
    public Toggle checkSound, checkClth1, checkClth2;
    public Toggle checkRay1, checkRay2, checkRay3;
    public GameObject rayA, rayB, rayC;
    public GameObject bed, cushion1, cushion2;
    public Material tappeto1, tappeto2, sponda1, sponda2;
    public GameObject statTable;
    public Text Score1, Score2, Score3, Score4, Score5;
    public Text GameP1, GameP2, GameP3, GameP4, GameP5;
    public Text Point1, Point2, Point3, Point4, Point5;
    public Text Accy1, Accy2, Accy3, Accy4, Accy5;
    public GameObject infoDialog;
    /// <summary>
    /// Index into LicenseText of the text shown in EULADialog, or -1 when none is shown;
    /// AcceptLicense uses it to hide the right entry.
    /// </summary>
    private int n_licenza = -1;
    public GameObject EULADialog;
    /// <summary>
    /// Entries 0 and 1 are used: OpenEULA shows 0 and OpenPPolicy shows 1, each hiding the other.
    /// </summary>
    public GameObject[] LicenseText;
    /// <summary>
    /// helpPage is the current help page, computed as n + helpLevl * 10. helpLevl is 0 on the root
    /// page and 4, 5 or 6 inside a chapter.
    /// </summary>
    private int helpPage, helpLevl;
    public GameObject helpB;
    public GameObject helpDialog;
    public GameObject helpBackTop;
    public Text helpTitle;
    public Text helpPar1;
    /// <summary>
    /// Six reusable text slots; every page case in OpenHelpPage sets the text of all six, so no
    /// text carries over from the previous page.
    /// </summary>
    public Text helpLink1, helpLink2, helpLink3, helpLink4, helpLink5, helpLink6;
    /// <summary>
    /// Sub-pages only switch these on and assign sprites. They rely on the root and chapter pages,
    /// which switch the unused ones off.
    /// </summary>
    public Image helpImg, helpImg2, helpImg4, helpImg6;
    public Sprite help422;
    public Sprite help424;
    public Sprite help426;
    public Sprite help432;
    public Sprite help434;
    public Sprite help442;
    public Sprite help451;
    public Sprite help462;
    public Sprite help463;
    public Sprite help464;
    public Sprite help522;
    public Sprite help524;
    public Sprite help526;
    public Sprite help562;
    public Sprite help564;
    public Sprite helpg1;
    public Sprite helpg2;
    public Sprite helprr;
    public GameObject questionDialog;
    /// <summary>
    /// Index of the open menu dialog: 0 settings, 1 high scores, 2 help, 3 info, -1 none.
    /// OpenDialog sets it and every numbered CloseDialog case resets it to -1, which keeps at most
    /// one of them open.
    /// </summary>
    private int pagemenu=-1;
    void Awake()
    {
        // Starts with no license text recorded, before any button can reach AcceptLicense.
        n_licenza = -1;
    }
    // Use this for initialization
    void Start()
    {
        // Defaults apply when a key was never saved: sound on, cloth 0 and all three rays on, so a
        // first run shows every ray and plays sound.
        Snds = PlayerPrefs.GetInt("Sounds", 1);
        Clth = PlayerPrefs.GetInt("TCloth", 0);
        RayA = PlayerPrefs.GetInt("ARay", 1);
        RayB = PlayerPrefs.GetInt("BRay", 1);
        RayC = PlayerPrefs.GetInt("CRay", 1);
        // Each ray object's active state follows its flag. The same block is repeated in
        // SaveSettings, so a change to how flags are applied must be made in both places.
        if (RayA > 0) { rayA.SetActive(true); }
        else { rayA.SetActive(false); }
        if (RayB > 0) { rayB.SetActive(true); }
        else { rayB.SetActive(false); }
        if (RayC > 0) { rayC.SetActive(true); }
        else { rayC.SetActive(false); }
        // Sound is all or nothing through the global AudioListener volume, which affects every
        // audio source in the scene at once.
        if (Snds > 0) { AudioListener.volume = 1f; }
        else { AudioListener.volume = 0f; }
        // Clth above 0 picks the second pair of materials; 0 or a negative value picks the first
        // pair. Both cushions always get the same material.
        if (Clth > 0) {
            bed.GetComponent<Renderer>().material = tappeto2;
            cushion1.GetComponent<Renderer>().material = sponda2;
            cushion2.GetComponent<Renderer>().material = sponda2;
        }
        else {
            bed.GetComponent<Renderer>().material = tappeto1;
            cushion1.GetComponent<Renderer>().material = sponda1;
            cushion2.GetComponent<Renderer>().material = sponda1;
        }
        // Hides the play and score bars, two score icons and the contents of every menu dialog;
        // MenuBar, StartBar, EULADialog and questionDialog are left as placed in the scene.
        PlayBar.SetActive(false);
        ScoreBar.SetActive(false);
        scoreBall.enabled = false;
        scoreMore.enabled = false;
        settForm.SetActive(false);
        okSett.SetActive(false);
        statTable.SetActive(false);
        infoDialog.SetActive(false);
        helpDialog.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Leaves the menu bar for play. When StatoP is inactive it calls Play instead, which hides the
    /// menu bar itself and activates StatoP. Otherwise it swaps bars and icons and closes any open
    /// dialog.
    /// </summary>
    public void CloseMenu()
    {
        if (!StatoP.activeSelf) { Play(); return; }
        MenuBar.SetActive(false);
        PlayBar.SetActive(true);
        // CloseDialog sends MsgMenu true while StatoP is active, so the MsgMenu false below must
        // come after this call to be the last message Gcontrol receives.
        if (pagemenu >= 0) { CloseDialog(pagemenu); pagemenu = -1; }
        scoreBack.enabled = false;
        scoreMore.enabled = true;
        Gcontrol.SendMessage("MsgMenu", false);
    }
    /// <summary>
    /// Back action. With a dialog open, it closes only that dialog and leaves the menu bar up. With
    /// none open, it hides the menu bar like CloseMenu, but when StatoP is inactive it does nothing
    /// rather than start play.
    /// </summary>
    public void BackMenu()
    {
        if (pagemenu == -1)
        {
            if (!StatoP.activeSelf) { return; }
            MenuBar.SetActive(false);
            PlayBar.SetActive(true);
            scoreBack.enabled = false;
            scoreMore.enabled = true;
            Gcontrol.SendMessage("MsgMenu", false);
        }
        else { CloseDialog(pagemenu); pagemenu = -1; }
    }
    /// <summary>
    /// Shows the menu bar in place of the play bar. MenuStop is offered when StatoP is active and
    /// MenuExit when it is not; MsgMenu true is sent only in the active case.
    /// </summary>
    public void OpenMenu()
    {
        PlayBar.SetActive(false);
        MenuBar.SetActive(true);
        scoreBack.enabled = true;
        scoreMore.enabled = false;
        if (StatoP.activeSelf) { MenuExit.SetActive(false); MenuStop.SetActive(true); Gcontrol.SendMessage("MsgMenu", true); }
        else { MenuExit.SetActive(true); MenuStop.SetActive(false); }
    }
    /// <summary>
    /// Opens dialog n, or closes it if it is already the open one, so the same button toggles it.
    /// While StatoP is active, closing a different open dialog first sends MsgMenu true, then the
    /// new case sends MsgMenu false, so Gcontrol ends on false.
    /// </summary>
    public void OpenDialog(int n)
    {
        if (pagemenu == n) { CloseDialog(n); return; }
        if (pagemenu >= 0) { CloseDialog(pagemenu); }
        pagemenu = n;
        switch (n)
        {
            case 0:
                // The toggles are loaded from the fields, not from PlayerPrefs. The fields change
                // only in Start and SaveSettings, so closing this dialog without saving discards
                // edits, and the next opening shows the saved values again.
                if (StatoP.activeSelf) { Gcontrol.SendMessage("MsgMenu", false); }
                Dialog.enabled = true;
                settForm.SetActive(true);
                if (Snds > 0) {checkSound.isOn=true;}
                else {checkSound.isOn=false;}
                // Both cloth toggles are cleared first so that exactly one ends up on: Clth 1
                // turns on checkClth2 and Clth 0 turns on checkClth1.
                checkClth1.isOn = checkClth2.isOn = false;
                if (Clth > 0) {checkClth2.isOn=true;}
                else {checkClth1.isOn=true;}
                if (RayA > 0) {checkRay1.isOn=true;}
                else {checkRay1.isOn=false;}
                if (RayB > 0) {checkRay2.isOn=true;}
                else {checkRay2.isOn=false;}
                if (RayC > 0) {checkRay3.isOn=true;}
                else {checkRay3.isOn=false;}
                // okSett is shown only together with settForm and hidden again in CloseDialog(0).
                okSett.SetActive(true);
                break;
            case 1:
                if (StatoP.activeSelf) { Gcontrol.SendMessage("MsgMenu", false); }
                Dialog.enabled = true;
                statTable.SetActive(true);
                // Five ranked rows come from the keys Score1-5, GameP1-5, Point1-5 and Accy1-5,
                // which this class reads but never writes. A score shows only when its text has at
                // least three characters, and is then zero-padded to six: 1200 becomes "001200",
                // while 0 (also a missing key's value) through 99 shows "-". PadLeft never
                // truncates, so 1234567 stays as it is.
                string st = string.Empty + PlayerPrefs.GetInt("Score1", 0);
                if (st.Length > 2) { Score1.text = st.PadLeft(6, '0'); }
                else { Score1.text = "-"; }
                st = string.Empty + PlayerPrefs.GetInt("Score2", 0);
                if (st.Length > 2) { Score2.text = st.PadLeft(6, '0'); }
                else { Score2.text = "-"; }
                st = string.Empty + PlayerPrefs.GetInt("Score3", 0);
                if (st.Length > 2) { Score3.text = st.PadLeft(6, '0'); }
                else { Score3.text = "-"; }
                st = string.Empty + PlayerPrefs.GetInt("Score4", 0);
                if (st.Length > 2) { Score4.text = st.PadLeft(6, '0'); }
                else { Score4.text = "-"; }
                st = string.Empty + PlayerPrefs.GetInt("Score5", 0);
                if (st.Length > 2) { Score5.text = st.PadLeft(6, '0'); }
                else { Score5.text = "-"; }
                // Games, points and accuracy use a numeric test instead: zero or negative shows
                // "-", and anything else is printed unpadded, so 7 stays "7".
                int k = PlayerPrefs.GetInt("GameP1", 0);
                if (k > 0) { GameP1.text = string.Empty + k; }
                else { GameP1.text = "-"; }
                k = PlayerPrefs.GetInt("GameP2", 0);
                if (k > 0) { GameP2.text = string.Empty + k; }
                else { GameP2.text = "-"; }
                k = PlayerPrefs.GetInt("GameP3", 0);
                if (k > 0) { GameP3.text = string.Empty + k; }
                else { GameP3.text = "-"; }
                k = PlayerPrefs.GetInt("GameP4", 0);
                if (k > 0) { GameP4.text = string.Empty + k; }
                else { GameP4.text = "-"; }
                k = PlayerPrefs.GetInt("GameP5", 0);
                if (k > 0) { GameP5.text = string.Empty + k; }
                else { GameP5.text = "-"; }
                int j = PlayerPrefs.GetInt("Point1", 0);
                if (j > 0) { Point1.text = string.Empty + j; }
                else { Point1.text = "-"; }
                j = PlayerPrefs.GetInt("Point2", 0);
                if (j > 0) { Point2.text = string.Empty + j; }
                else { Point2.text = "-"; }
                j = PlayerPrefs.GetInt("Point3", 0);
                if (j > 0) { Point3.text = string.Empty + j; }
                else { Point3.text = "-"; }
                j = PlayerPrefs.GetInt("Point4", 0);
                if (j > 0) { Point4.text = string.Empty + j; }
                else { Point4.text = "-"; }
                j = PlayerPrefs.GetInt("Point5", 0);
                if (j > 0) { Point5.text = string.Empty + j; }
                else { Point5.text = "-"; }
                int i = PlayerPrefs.GetInt("Accy1", 0);
                if (i > 0) { Accy1.text = string.Empty + i; }
                else { Accy1.text = "-"; }
                i = PlayerPrefs.GetInt("Accy2", 0);
                if (i > 0) { Accy2.text = string.Empty + i; }
                else { Accy2.text = "-"; }
                i = PlayerPrefs.GetInt("Accy3", 0);
                if (i > 0) { Accy3.text = string.Empty + i; }
                else { Accy3.text = "-"; }
                i = PlayerPrefs.GetInt("Accy4", 0);
                if (i > 0) { Accy4.text = string.Empty + i; }
                else { Accy4.text = "-"; }
                i = PlayerPrefs.GetInt("Accy5", 0);
                if (i > 0) { Accy5.text = string.Empty + i; }
                else { Accy5.text = "-"; }
                break;
            case 2:
                if (StatoP.activeSelf) { Gcontrol.SendMessage("MsgMenu", false); }
                // Help always opens on the root page. OpenHelpPage(0) computes page 0 only because
                // helpLevl is 0 here, and CloseDialog(2) resets it to 0 whenever help is closed.
                helpDialog.SetActive(true);
                helpPage = 0;
                OpenHelpPage(0);
                break;
            case 3:
                if (StatoP.activeSelf) { Gcontrol.SendMessage("MsgMenu", false); }
                // Info and help show their own objects and leave the Dialog backdrop as it is.
                infoDialog.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Hides dialog n and resets pagemenu to -1. Case 4 closes whichever dialog is open, so one
    /// close button can pass 4 for any dialog; with none open it becomes CloseDialog(-1), which
    /// matches no case and does nothing.
    /// </summary>
    public void CloseDialog(int n)
    {
        switch (n)
        {
            case 0:
                // MsgMenu true is the same message OpenMenu sends while only the menu bar is up,
                // which is the state left once a dialog closes.
                if (StatoP.activeSelf) { Gcontrol.SendMessage("MsgMenu", true); }
                Dialog.enabled = false;
                settForm.SetActive(false);
                okSett.SetActive(false);
                pagemenu = -1;
                break;
            case 1:
                if (StatoP.activeSelf) { Gcontrol.SendMessage("MsgMenu", true); }
                Dialog.enabled = false;
                statTable.SetActive(false);
                pagemenu = -1;
                break;
            case 2:
                if (StatoP.activeSelf) { Gcontrol.SendMessage("MsgMenu", true); }
                helpDialog.SetActive(false);
                // Resetting helpLevl to 0 is what lets the next OpenDialog(2) compute page 0 for
                // the root.
                helpPage = 0;
                helpLevl = 0;
                pagemenu = -1;
                break;
            case 3:
                if (StatoP.activeSelf) { Gcontrol.SendMessage("MsgMenu", true); }
                Dialog.enabled = false;
                infoDialog.SetActive(false);
                pagemenu = -1;
                break;
            case 4:
                // Uses the stored index, so callers need not know which dialog is open.
                CloseDialog(pagemenu);
                break;
        }
    }
    /// <summary>
    /// Shows license text 0 and hides text 1, recording index 0 so AcceptLicense hides the same
    /// entry.
    /// </summary>
    public void OpenEULA()
    {
        n_licenza = 0;
        EULADialog.SetActive(true);
        LicenseText[0].SetActive(true);
        LicenseText[1].SetActive(false);
    }
    /// <summary>
    /// Mirror of OpenEULA for text 1.
    /// </summary>
    public void OpenPPolicy()
    {
        n_licenza = 1;
        EULADialog.SetActive(true);
        LicenseText[1].SetActive(true);
        LicenseText[0].SetActive(false);
    }
    /// <summary>
    /// Must follow OpenEULA or OpenPPolicy. It hides the text at n_licenza and then sets it to -1,
    /// and with -1 the array index is out of range.
    /// </summary>
    public void AcceptLicense()
    {
        LicenseText[n_licenza].SetActive(false);
        EULADialog.SetActive(false);
        n_licenza = -1;
    }
    /// <summary>
    /// Fills the shared title, paragraph, link and image slots for one help page. Pages 0, 4, 5 and
    /// 6 are the root and the three chapters; 42-46, 52-56 and 62-66 are chapter sub-pages. Only
    /// the chapter cases change helpLevl, each setting it to its own number after drawing the page.
    /// A number with no case updates helpPage but leaves every slot as the previous page set it.
    /// </summary>
    public void OpenHelpPage(int n)
    {
        // The level turns the same link argument into different pages. From the root (helpLevl 0),
        // n = 4 gives chapter 4; inside chapter 4 (helpLevl 4), n = 4 gives 40 + 4 = 44.
        helpPage = n + helpLevl * 10;
        switch (helpPage)
        {
            case 0:
                // The back-to-top control is hidden only on the root page; every other page shows
                // it. Links 4-6 lead to chapters 4, 5 and 6, reached with n = 4, 5, 6 while
                // helpLevl is 0.
                helpBackTop.SetActive(false);
                helpTitle.text = "Blackball Help Guide";
                helpTitle.color = new Color32(50, 50, 50, 255);
                // helpPar1 is enabled only on the root page; all three chapter pages disable it,
                // and sub-pages never touch it.
                helpPar1.enabled = true;
                helpImg.enabled = helpImg2.enabled = helpImg4.enabled = helpImg6.enabled = false;
                helpPar1.text = "Blackball Trial Version  provides single-player mode,\ntotally free for unlimited time.\nThis manual covers all product features in detail and\ncontains a short chapter that teaches Blackball rules.";
                helpLink1.text = string.Empty;
                helpLink2.text = string.Empty;
                helpLink3.text = string.Empty;
                helpLink4.text = "→ Overview of menu items";
                helpLink5.text = "→ Using gaming functions";
                helpLink6.text = "→ Blackball rules";
                break;
            case 4:
                // Chapter page: switches off the paragraph and the images that a sub-page may have
                // enabled, empties link 1 and colours links 2-6 as chapter entries. Setting
                // helpLevl = 4 at the end makes the next OpenHelpPage(n) resolve to 40 + n.
                helpBackTop.SetActive(true);
                helpTitle.text = "Overview of menu items";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpPar1.enabled = false;
                helpImg.enabled = helpImg2.enabled = helpImg4.enabled = helpImg6.enabled = false;
                helpLink1.text = string.Empty;
                helpLink2.color = new Color32(89, 120, 180, 255);
                helpLink2.text = "→ How to access menu bar";
                helpLink3.color = new Color32(89, 120, 180, 255);
                helpLink3.text = "→ Displaying software information";
                helpLink4.color = new Color32(89, 120, 180, 255);
                helpLink4.text = "→ Displaying the highest scores";
                helpLink5.color = new Color32(89, 120, 180, 255);
                helpLink5.text = "→ Changing settings";
                helpLink6.color = new Color32(89, 120, 180, 255);
                helpLink6.text = "→ Starting a new game";
                helpLevl = 4;
                break;
            case 5:
                helpBackTop.SetActive(true);
                helpTitle.text = "Using gaming functions";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpPar1.enabled = false;
                helpImg.enabled = helpImg2.enabled = helpImg4.enabled = helpImg6.enabled = false;
                helpLink1.text = string.Empty;
                helpLink2.color = new Color32(89, 120, 180, 255);
                helpLink2.text = "→ Using viewing functions";
                helpLink3.color = new Color32(89, 120, 180, 255);
                helpLink3.text = "→ Preparing a break shot";
                helpLink4.color = new Color32(89, 120, 180, 255);
                helpLink4.text = "→ Preparing a normal shot";
                helpLink5.color = new Color32(89, 120, 180, 255);
                helpLink5.text = "→ Using the aiming lines";
                helpLink6.color = new Color32(89, 120, 180, 255);
                helpLink6.text = "→ Using shooting functions";
                helpLevl = 5;
                break;
            case 6:
                helpBackTop.SetActive(true);
                helpTitle.text = "Blackball rules";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpPar1.enabled = false;
                // Unlike chapters 4 and 5, this case leaves helpImg untouched. Its sub-pages 62-66
                // never enable any image, and helpImg is already off when arriving from the root,
                // which clears it.
                helpImg2.enabled = helpImg4.enabled = helpImg6.enabled = false;
                helpLink1.text = string.Empty;
                helpLink2.color = new Color32(89, 120, 180, 255);
                helpLink2.text = "→ Equipment and table layout";
                helpLink3.color = new Color32(89, 120, 180, 255);
                helpLink3.text = "→ Open table / Deciding groups";
                helpLink4.color = new Color32(89, 120, 180, 255);
                helpLink4.text = "→ Single-player game rules";
                helpLink5.color = new Color32(89, 120, 180, 255);
                helpLink5.text = "→ Fouling / Loss of rack";
                helpLink6.color = new Color32(89, 120, 180, 255);
                helpLink6.text = "→ Scoring system";
                helpLevl = 6;
                break;
            case 42:
                helpBackTop.SetActive(true);
                helpTitle.text = "How to access menu bar";
                helpTitle.color = new Color32(89, 120, 180, 255);
                // Sub-pages of this kind assign sprites to helpImg2, helpImg4 and helpImg6 and
                // give the link text a grey colour. They rely on the chapter page that led here
                // having disabled helpPar1.
                helpImg2.enabled = true;
                helpImg2.sprite = help422;
                helpImg4.enabled = true;
                helpImg4.sprite = help424;
                helpImg6.enabled = true;
                helpImg6.sprite = help426;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "● Press the 'Pause' button to display menu bar:";
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = "	MENU";
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = "● Select the desired menu item:";
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "	MENU";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = "● Press the 'Play' button to close menu bar:";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "	MENU";
                break;
            case 43:
                helpBackTop.SetActive(true);
                helpTitle.text = "Displaying software information";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpImg2.enabled = true;
                helpImg2.sprite = help432;
                helpImg4.enabled = true;
                helpImg4.sprite = help434;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "● Press the 'Info' button to display sw information:";
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = "	MENU";
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = "● Press the 'Help' button to display this guide:";
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "	MENU";
                // Page 43 uses only two images; links 5 and 6 are emptied, and helpImg6 stays off
                // from the chapter page.
                helpLink5.text = string.Empty;
                helpLink6.text = string.Empty;
                break;
            case 44:
                helpBackTop.SetActive(true);
                helpTitle.text = "Displaying the highest scores";
                helpTitle.color = new Color32(89, 120, 180, 255);
                // Only helpImg2 is shown; helpImg4 and helpImg6 stay off because the chapter page
                // turned them off.
                helpImg2.enabled = true;
                helpImg2.sprite = help442;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "● Press the 'Star' button to display the 5 top scores:";
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = "	MENU";
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = string.Empty;
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "	\u2714 Gp = games played";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = "	\u2714 Pts = total points scored";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "	\u2714 As% = accuracy shooting percent";
                break;
            case 45:
                helpBackTop.SetActive(true);
                helpTitle.text = "Changing settings";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpImg2.enabled = true;
                helpImg2.sprite = help451;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "● Press the 'Settings' button to display setting items:";
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = "	MENU";
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = "	You can change one or more of the following settings:";
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "	\u2714 enabling/disabling the aiming lines";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = "	\u2714 choosing the billiard table cloth";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "	\u2714 activating/deactivating sounds";
                break;
            case 46:
                helpBackTop.SetActive(true);
                helpTitle.text = "Starting a new game";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpImg2.enabled = true;
                helpImg2.sprite = help462;
                helpImg4.enabled = true;
                helpImg4.sprite = help463;
                helpImg6.enabled = true;
                helpImg6.sprite = help464;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "● Press the 'Play' button to start a new game";
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = "	START";
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = "● Press the 'Stop' button to display the 'Quit-dialog'";
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "	MENU";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = "● Press the 'Exit' button to display the 'Exit-dialog'";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "	MENU";
                break;
            case 52:
                helpBackTop.SetActive(true);
                helpTitle.text = "Using viewing functions";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpImg2.enabled = true;
                helpImg2.sprite = help522;
                helpImg4.enabled = true;
                helpImg4.sprite = help524;
                helpImg6.enabled = true;
                helpImg6.sprite = help526;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "● You can select between 3 different views (Rt, Lh, Top):";
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = "	GAMEBAR";
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = "● You can zoom in/out by moving the blue slider:";
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "	GAMEBAR";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = "● You can look at the cue ball in the foreground:";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "	GAMEBAR";
                break;
            case 53:
                helpBackTop.SetActive(true);
                helpTitle.text = "Preparing a break shot";
                helpTitle.color = new Color32(89, 120, 180, 255);
                // Pages 53-55 use the single large helpImg instead of the three small slots. The
                // text is split between link 1 and link 6, and links 2-5 are emptied, except that
                // page 55 puts a short label in link 2.
                helpImg.enabled = true;
                helpImg.sprite = helpg1;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "1. You can place the cue ball by dragging it.";
                helpLink2.text = string.Empty;
                helpLink3.text = string.Empty;
                helpLink4.text = string.Empty;
                helpLink5.text = string.Empty;
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "2. You can place the cue stick by touching the screen.";
                break;
            case 54:
                helpBackTop.SetActive(true);
                helpTitle.text = "Preparing a normal shot";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpImg.enabled = true;
                helpImg.sprite = helpg2;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "1. You can rotate the cue stick by pressing the cue ball.";
                helpLink2.text = string.Empty;
                helpLink3.text = string.Empty;
                helpLink4.text = string.Empty;
                helpLink5.text = string.Empty;
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "2. You can place the cue stick by touching the screen.";
                break;
            case 55:
                helpBackTop.SetActive(true);
                helpTitle.text = "Using the aiming lines";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpImg.enabled = true;
                helpImg.sprite = helprr;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "● Ray A shows deflection of the cue ball with 'English'.";
                helpLink2.text = "	figure";
                helpLink3.text = string.Empty;
                helpLink4.text = string.Empty;
                helpLink5.text = string.Empty;
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "● Ray B shows path of the cue ball without 'English'.\n● Ray C shows CP (collision point) using the ghost ball.";
                break;
            case 56:
                helpBackTop.SetActive(true);
                helpTitle.text = "Using shooting functions";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpImg2.enabled = true;
                helpImg2.sprite = help562;
                helpImg4.enabled = true;
                helpImg4.sprite = help564;
                helpImg6.enabled = true;
                // Shows the same help526 sprite that page 52 puts in this slot.
                helpImg6.sprite = help526;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "● Press the 'Shoot' button to hit the cue ball:";
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = "	GAMEBAR";
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = "● You can inc/decrease force by moving the red slider:";
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "	GAMEBAR";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = "● You can put 'English' on the cue ball using the viewfinder:";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = "	GAMEBAR";
                break;
            case 62:
                helpBackTop.SetActive(true);
                helpTitle.text = "Equipment and table layout";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpLink4.color = new Color32(95, 95, 95, 255);
                // Rules pages 62-66 are text only. The long multi-line body goes in helpLink4 and
                // the lead-in sentence in helpLink1, while the other links are emptied and all six
                // are set grey.
                helpLink4.text = "● A white ball called 'cue ball' and 15 object balls.\n● The object balls include 2 groups of 7 balls distinguished\n	by 2 solid colors (red and yellow) and a black ball (8ball).\n● The balls are racked in a triangle with the blackball in the\n	center, positioned on the foot spot (black spot).\n● The cloth is marked with a baulk line.\n● Baulk is a rectangular area  that is bordered by the baulk\n	line and the 3 cushions at the head of the table.";
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "The game is played on a six pocket table, using..";
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = string.Empty;
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = string.Empty;
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = string.Empty;
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = string.Empty;
                break;
            case 63:
                helpBackTop.SetActive(true);
                helpTitle.text = "Open table / Deciding groups";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "● A game always starts with a break shot.\n● At least 1 ball must be pocketed or 2 balls must cross the\n	center string or the break shot is a foul.\n● If the blackball is pocketed, the break must be repeated.\n● On a 'open' table, all pocketed balls remain pocketed.\n● The table is 'open' after the break and remains 'open' until\n	the player pockets balls from only 1 group on a legal shot;\n	then it is said that the player is 'on' that group of balls.";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = string.Empty;
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = string.Empty;
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = string.Empty;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "The following rules apply to the opening phase:";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = string.Empty;
                break;
            case 64:
                helpBackTop.SetActive(true);
                helpTitle.text = "Single-player game rules";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "● The player has 3 cue balls to play with.\n● A normal shot is legal if the cueball's initial contact is with\n	an 'on' ball AND..\n	a) one or more 'on' balls are potted OR..\n	b) the cue ball or any other ball touches a cushion.\n● On a 'free' shot the player may play and pot any ball. \n● The player pocketing his group of 7 balls and then legally\n	potting the blackball wins the frame.";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = string.Empty;
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = string.Empty;
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = string.Empty;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "The following rules apply to a single-player game:";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = string.Empty;
                break;
            case 65:
                helpBackTop.SetActive(true);
                helpTitle.text = "Fouling / Loss of rack";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "● No contact (1 penalty pts);\n● No rail after contact (1 penalty pts);\n● Wrong ball first (1 penalty pts, except on a free shot);\n● Pocketing only opponent's balls (2 penalty pts, eadem);\n● Balls driven off the table and re-spotted (2 penalty pts);\n● Accumulation of more than 3 penalties or cue ball scratch:\n	a new cue ball is played from baulk (cue ball lost);\n● Blackball illegaly pocketed or off the table (loss of rack).";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = string.Empty;
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = string.Empty;
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = string.Empty;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "The following actions are fouls at Blackball:";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = string.Empty;
                break;
            case 66:
                helpBackTop.SetActive(true);
                helpTitle.text = "Scoring system";
                helpTitle.color = new Color32(89, 120, 180, 255);
                helpLink4.color = new Color32(95, 95, 95, 255);
                helpLink4.text = "● For each ball legally potted, score is incremented by the #\n	of the 'on' balls potted multiplied for 100.\n● Every 3 consecutive legal points, the player is awarded a\n	free shot. (see also 'Single-player game rules')\n● If the 8ball is legally potted, the player earns a rack bonus.\n● Every 3 racks won, the player gets an extra cue ball.\n● The scoreboard shows penalty points, 'on' balls pocketed,\n	available cue balls, target, state and score.";
                helpLink6.color = new Color32(95, 95, 95, 255);
                helpLink6.text = string.Empty;
                helpLink2.color = new Color32(95, 95, 95, 255);
                helpLink2.text = string.Empty;
                helpLink3.color = new Color32(95, 95, 95, 255);
                helpLink3.text = string.Empty;
                helpLink1.color = new Color32(95, 95, 95, 255);
                helpLink1.text = "The player's goal is to score as many point as possible.";
                helpLink5.color = new Color32(95, 95, 95, 255);
                helpLink5.text = string.Empty;
                break;
        }
    }
    /// <summary>
    /// Goes up one level. On page 43 with helpLevl 4, helpPage becomes 4 and helpLevl becomes 0, so
    /// OpenHelpPage(4) computes 4 + 0 = 4, and the chapter case sets helpLevl back to 4. On page 4,
    /// helpPage becomes 0 and helpLevl 4 / 10 = 0, so the root is shown. On the root itself the
    /// root is simply redrawn.
    /// </summary>
    public void BackHelp()
    {
        if (helpPage > 10) { helpPage = helpLevl; }
        else { helpPage = 0; }
        // Dividing before the call stops OpenHelpPage from adding the old level again. Without it,
        // returning to chapter 4 would compute 4 + 40 = 44.
        helpLevl = helpLevl / 10;
        OpenHelpPage(helpPage);
    }
    /// <summary>
    /// Reads the toggles into the flags and stores them under the keys Start reads.
    /// PlayerPrefs.Save writes them to disk now rather than only on a normal quit. It then applies
    /// them to the rays, audio volume and materials as Start does, and closes the settings dialog
    /// last, which sends MsgMenu true while StatoP is active.
    /// </summary>
    public void SaveSettings()
    {
        if (checkSound.isOn) { Snds = 1; }
        else { Snds = 0; }
        // Only checkClth2 is read; with it off, Clth is 0 whatever checkClth1 says.
        if (checkClth2.isOn) { Clth = 1; }
        else { Clth = 0; }
        if (checkRay1.isOn) { RayA = 1; }
        else { RayA = 0; }
        if (checkRay2.isOn) { RayB = 1; }
        else { RayB = 0; }
        if (checkRay3.isOn) { RayC = 1; }
        else { RayC = 0; }
        PlayerPrefs.SetInt("Sounds", Snds);
        PlayerPrefs.SetInt("TCloth", Clth);
        PlayerPrefs.SetInt("ARay", RayA);
        PlayerPrefs.SetInt("BRay", RayB);
        PlayerPrefs.SetInt("CRay", RayC);
        PlayerPrefs.Save();
        if (RayA > 0) { rayA.SetActive(true); }
        else { rayA.SetActive(false); }
        if (RayB > 0) { rayB.SetActive(true); }
        else { rayB.SetActive(false); }
        if (RayC > 0) { rayC.SetActive(true); }
        else { rayC.SetActive(false); }
        if (Snds > 0) { AudioListener.volume = 1f; }
        else { AudioListener.volume = 0f; }
        if (Clth > 0) {
            bed.GetComponent<Renderer>().material = tappeto2;
            cushion1.GetComponent<Renderer>().material = sponda2;
            cushion2.GetComponent<Renderer>().material = sponda2;
        }
        else {
            bed.GetComponent<Renderer>().material = tappeto1;
            cushion1.GetComponent<Renderer>().material = sponda1;
            cushion2.GetComponent<Renderer>().material = sponda1;
        }
        CloseDialog(0);
    }
    /// <summary>
    /// Shows or hides the confirmation dialog; neither method quits.
    /// </summary>
    public void QuestionExit() { questionDialog.SetActive(true); }
    public void QuestionClose() { questionDialog.SetActive(false); }
    /// <summary>
    /// Application.Quit has no effect when running inside the Unity editor.
    /// </summary>
    public void Exit() { Application.Quit(); }
    /// <summary>
    /// Starts play. It sends Welcome with 3 to Gcontrol, swaps the start and menu bars for the play
    /// and score bars, closes any open dialog and activates StatoP last. Because StatoP is
    /// activated last, the CloseDialog call still sees its earlier state, so starting from the
    /// inactive state sends no MsgMenu true.
    /// </summary>
    public void Play()
    {
        Gcontrol.SendMessage("Welcome", 3);
        StartBar.SetActive(false);
        startPlay.enabled = false;
        MenuBar.SetActive(false);
        PlayBar.SetActive(true);
        Dialog.enabled = false;
        if (pagemenu >= 0) { CloseDialog(pagemenu); pagemenu = -1; }
        ScoreBar.SetActive(true);
        scoreBack.enabled = false;
        scoreBall.enabled = true;
        scoreMore.enabled = true;
        // From here on, CloseMenu, BackMenu, OpenMenu and the dialogs take their StatoP-active
        // branches.
        StatoP.SetActive(true);
    }
}

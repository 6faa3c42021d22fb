/*
 * Runs two-player tic-tac-toe on a nine-cell board held in Stanje. Update raycasts on mouse press
 * and release, and a click counts only when both hit the object with the same name. Clicks on
 * "Polje0" to "Polje8" go through Unesi, which places the current mark, refreshes the visuals and
 * checks for a win or draw through ProveriKrajIgre. A finished game starts SacekajIResetuj, which
 * updates and saves the scores and shows Poruka. The board is cleared only when "OKDugme" triggers
 * NastaviIgru. "1PL" hands control to the Singleplayer object, and "ExitDugme" shows the loader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Manager2P : MonoBehaviour {
    private string[] JePobedio = {
        "wins!",//inggl
        "wins!",//amer 
        "Gagne!",//fran
        "Gewinnt!",//ned
        "Vince!",//ita
        "Gana!",//span
        "Ganha!",//port
        "выигранный!",//ruski
        "Kazanır!",//turski
        "Wygrywa!",//poljski
        "Vyhrává!",//cehoslovacki
        "wint!",//holandski
        "vinner!",//norveški
        "je pobedio",//srpski
        "je pobedio",//hrvatski
        "nyeri!",//madj
        "Vyhrá!",//slovački
        "wins!",//svedski
        "Victorii!",//rumunski
        "печели",//bugarski
        "는 이긴다!",//koreja
        "の勝ち！",//japan
        "κερδίζει", //grcki
        "Vinder!", //danski
        "Voittaa!", //finski
        "Vinner!", //islandski
        "Menang!" //malezijski
    };
    private string[] Neresheno = {
        "Draw",//inggl
        "Draw",//amer 
        "Match nul",//fran
        "Remis",//ned
        "Pareggio",//ita
        "Sorteo",//span
        "Empate",//port
        "обращает",//ruski
        "Berabere",//turski
        "Remis",//poljski
        "Remíza",//cehoslovacki
        "Gelijkspel",//holandski
        "Oavgjort",//norveški
        "Nerešeno",//srpski
        "Neriješeno",//hrvatski
        "Eldöntetlen",//madj
        "Remíza",//slovački
        "Draw",//svedski
        "Remiză",//rumunski
        "равен резултат",//bugarski
        "무승부",//koreja
        "引き分け",//japan
        "Ισοπαλία", //grcki
        "Uafgjort", //danski
        "Tasapeli", //finski
        "Uavgjort", //islandski
        "Seri" //malezijski
    };

    public AudioSource zvukPotez;
    public GameObject PobedioText, NereshenoText, PorukaX, PorukaY;
    public GameObject GornjiMulti;
    public GameObject TurnZnakX;
    public GameObject TurnZnakY;
    public GameObject SingleGornji;
    public GameObject Singleplayer;
    public GameObject Poruka;
    public TextMesh[] Rezultati;//0=x,1=o,2=nereseno
    /// <summary>
    /// These counts are loaded from PlayerPrefs at Start and saved after each finished game.
    /// </summary>
    private int brojPobedaX;
    private int brojPobedaO;
    private int brojNereseno;
    private bool PrviIgrac;
    /// <summary>
    /// True means the next mark is X (0) and false means O (1). Unesi toggles it, and Resetuj
    /// leaves it alone, so a new game opens with whoever would have moved next.
    /// </summary>
    private bool Igrac1, igrac2;
    public GameObject[] Linije;//0=1gornja,1=srednja,2=poslednja kolona,3=1 vrsta,4=srednja,5=poslednja,6=dijagonala1,7=dijagonala2
    /// <summary>
    /// Reaches 9 when the board is full, which Unesi treats as a draw unless that move made a line.
    /// </summary>
    private int brojPoteza;
    public int[] Stanje;//-1=prazna,0=X,1=O
    private Material save;
    /// <summary>
    /// While set, Unesi ignores moves; Resetuj clears it.
    /// </summary>
    private bool KrajIgre;
    private int[][] mat;

    /// <summary>
    /// Holds the name of the object under the pointer at press time, for comparison on release.
    /// </summary>
    private string rez = "";
    /// <summary>
    /// Holds the name of the object whose press animation was started, so the release clears the
    /// same one.
    /// </summary>
    private string pom = "";
    public GameObject[] PoljaXPolja;
    public GameObject[] PoljaYPolja;

    public GameObject loader;
    public AudioSource DugmeZvuk;

    private void UcitajStatistiku()
    {
        // Only the X key is checked. On first run all three keys are written as 0, and the counts
        // keep their default 0.
        if (PlayerPrefs.HasKey("brojPobedaXMulti") == true)
        {
            brojPobedaX = PlayerPrefs.GetInt("brojPobedaXMulti");
            brojPobedaO = PlayerPrefs.GetInt("brojPobedaOMulti");
            brojNereseno = PlayerPrefs.GetInt("brojNeresenoMulti");
        }
        else
        {
            PlayerPrefs.SetInt("brojPobedaXMulti", 0);
            PlayerPrefs.SetInt("brojPobedaOMulti", 0);
            PlayerPrefs.SetInt("brojNeresenoMulti", 0);
        }
        Rezultati[0].text = brojPobedaX.ToString();
        Rezultati[1].text = brojPobedaO.ToString();
        Rezultati[2].text = brojNereseno.ToString();
    }
    private void SacuvajStatistiku()
    {
        PlayerPrefs.SetInt("brojPobedaXMulti", brojPobedaX);
        PlayerPrefs.SetInt("brojPobedaOMulti", brojPobedaO);
        PlayerPrefs.SetInt("brojNeresenoMulti", brojNereseno);
    }
    // Use this for initialization
    void Start () {
        UcitajStatistiku();
        // Every cell is marked empty (-1) before the first move.
        Stanje = new int[9];
        for (int i = 0; i < 9; i++)
            Stanje[i] = -1;
        
        mat = new int[3][];
        for (int i = 0; i < 3; i++)
            mat[i] = new int[3];

        // Range(0, 100) on ints returns 0 to 99, so X starts half the time; otherwise Igrac1 stays
        // false and O starts.
        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            PrviIgrac = true;
            Igrac1 = true;
        }
        Resetuj(1);
    }

    /// <summary>
    /// The rez codes are 1 for an O win, 2 for a draw and 3 for an X win. The matching counter is
    /// incremented, shown and saved before the message appears.
    /// </summary>
    IEnumerator SacekajIResetuj(float t,int rez)
    {
        // Set first, so no further moves are accepted while the result is shown.
        KrajIgre = true;
        switch (rez)
        {
            case 1:
                PobedioText.SetActive(true);
                NereshenoText.SetActive(false);
                PorukaX.SetActive(false);
                PorukaY.SetActive(true);
                brojPobedaO++;
                break;
            case 2:
                PobedioText.SetActive(false);
                NereshenoText.SetActive(true);
                PorukaX.SetActive(false);
                PorukaY.SetActive(false);
                brojNereseno++;
                break;
            case 3:
                PobedioText.SetActive(true);
                NereshenoText.SetActive(false);
                PorukaX.SetActive(true);
                PorukaY.SetActive(false);
                brojPobedaX++;
                break;
        }
        Rezultati[0].text = brojPobedaX.ToString();
        Rezultati[1].text = brojPobedaO.ToString();
        Rezultati[2].text = brojNereseno.ToString();
        SacuvajStatistiku();


        Poruka.SetActive(true);

        // Nothing follows the wait, so the board stays as it is until NastaviIgru runs.
        yield return new WaitForSeconds(t);

        
    }
    private void NastaviIgru()
    {
        Poruka.SetActive(false);
        Resetuj(0);

        // Sends "LogujFlurryDogadjaj" only when an object named "Komunikacija" is found.
        if (GameObject.Find("Komunikacija") != null)
            GameObject.Find("Komunikacija").SendMessage("LogujFlurryDogadjaj", "tictactoe_endgame");
    }
    /// <summary>
    /// Checks the rows 0-1-2, 3-4-5 and 6-7-8 (Linije 0 to 2), then the columns 0-3-6, 1-4-7 and
    /// 2-5-8 (Linije 3 to 5), then the diagonals 0-4-8 and 2-4-6 (Linije 6 and 7). Comparing with
    /// vrednost stops three empty cells (-1) from counting as a line. It shows the first line found
    /// and returns true; for example, 0 at cells 0, 4 and 8 shows Linije[6].
    /// </summary>
    public bool ProveriKrajIgre(int vrednost)
    {

        if (Stanje[0] == Stanje[1] && Stanje[1] == Stanje[2] && Stanje[2] == vrednost)
        {
            Linije[0].SetActive(true);
            return true;
        }
        if (Stanje[3] == Stanje[4] && Stanje[4] == Stanje[5] && Stanje[5] == vrednost)
        {
            Linije[1].SetActive(true);
            return true;
        }
        if (Stanje[6] == Stanje[7] && Stanje[7] == Stanje[8] && Stanje[8] == vrednost)
        {
            Linije[2].SetActive(true);
            return true;
        }
        if (Stanje[0] == Stanje[3] && Stanje[3] == Stanje[6] && Stanje[6] == vrednost)
        {
            Linije[3].SetActive(true);
            return true;
        }
        if (Stanje[1] == Stanje[4] && Stanje[4] == Stanje[7] && Stanje[7] == vrednost)
        {
            Linije[4].SetActive(true);
            return true;
        }
        if (Stanje[2] == Stanje[5] && Stanje[5] == Stanje[8] && Stanje[8] == vrednost )
        {
            Linije[5].SetActive(true);
            return true;
        }
        if (Stanje[0] == Stanje[4] && Stanje[4] == Stanje[8] && Stanje[8] == vrednost)
        {
            Linije[6].SetActive(true);
            return true;
        }
        if (Stanje[2] == Stanje[4] && Stanje[4] == Stanje[6] && Stanje[6] == vrednost)
        {
            Linije[7].SetActive(true);
            return true;
        }

        return false;
    }
    /// <summary>
    /// Callers place a mark only on an empty cell. For igrac, 0 places X and hands the turn to O,
    /// and any other value places O.
    /// </summary>
    private void Unesi(int polje,int igrac)
    {
        if (KrajIgre)
            return;
        if(igrac==0)
        {
            Stanje[polje] = 0;
            Igrac1 = false;
        }
        else
        {
            Stanje[polje] = 1;
            Igrac1 = true;
        }
        // Runs after Igrac1 changes, so the turn marker already shows the next player.
        PromeniPolja();
        brojPoteza++;
        // Only the player who just moved can have completed a line, so at most one of these checks
        // applies.
        if (ProveriKrajIgre(0))
        {
            StartCoroutine(SacekajIResetuj(2.0f,3));
            return;
        }
        else
        {
            if (ProveriKrajIgre(1))
            {
                StartCoroutine(SacekajIResetuj(2.0f,1));
                return;
            }
            else
            {
                // A ninth move that completes a line is scored as a win, because the line checks
                // run first.
                if (brojPoteza == 9)
                    StartCoroutine(SacekajIResetuj(2.0f, 2));

            }
        }

    }
    public void Resetuj(int tez)
    {
        // Start sizes Stanje to 9; this guard skips the clearing if the array is shorter.
        if (Stanje.Length > 4)
        {
            for (int i = 0; i < 9; i++)
            {
                Stanje[i] = -1;
                PoljaXPolja[i].SetActive(false);
                PoljaYPolja[i].SetActive(false);
                // There are eight lines, so index 8 has none to hide.
                if (i != 8)
                    Linije[i].SetActive(false);
            }
        }
        brojPoteza = 0;
        KrajIgre = false;
        Rezultati[0].text = brojPobedaX.ToString();
        Rezultati[1].text = brojPobedaO.ToString();
        Rezultati[2].text = brojNereseno.ToString();

        if (Igrac1)
        {
            TurnZnakX.SetActive(true);
            TurnZnakY.SetActive(false);
        }
        else
        {
            TurnZnakX.SetActive(false);
            TurnZnakY.SetActive(true);
        }

        
    }
    /// <summary>
    /// Only turns marks on; hiding them is left to Resetuj. It also refreshes the turn marker and
    /// plays the move sound.
    /// </summary>
    private void PromeniPolja()
    {
        for (int i = 0; i < 9; i++)
        {
            if (Stanje[i] == 0)
            {
                PoljaXPolja[i].SetActive(true);
            }else if(Stanje[i]==1)
            {
                PoljaYPolja[i].SetActive(true);
            }
        }

        if (Igrac1)
        {
            TurnZnakX.SetActive(true);
            TurnZnakY.SetActive(false);
        }
        else
        {
            TurnZnakX.SetActive(false);
            TurnZnakY.SetActive(true);
        }

        zvukPotez.Play();
    }
    // Update is called once per frame
    void Update () {
        // The press records the hit name and starts that object's press animation.
        if (Input.GetMouseButtonDown(0))
        {
            rez = RaycastFunct(Input.mousePosition);
            AnimacijaDugmeta(rez, 0);
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (rez != "")
            {
                string rez2 = RaycastFunct(Input.mousePosition);

                // Releasing over a different object, or over nothing, cancels the click.
                if (rez.Equals(rez2))
                {
                    if (rez2 == "Polje0")
                    {
                        // An occupied cell ignores the click.
                        if (Stanje[0] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(0, 0);
                            }
                            else
                            {
                                Unesi(0, 1);
                            }
                        }
                    }
                    else if (rez2 == "Polje1")
                    {
                        if (Stanje[1] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(1, 0);
                            }
                            else
                            {
                                Unesi(1, 1);
                            }
                        }
                    }
                    else if (rez2 == "Polje2")
                    {
                        if (Stanje[2] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(2, 0);
                            }
                            else
                            {
                                Unesi(2, 1);
                            }
                        }
                    }
                    else if (rez2 == "Polje3")
                    {
                        if (Stanje[3] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(3, 0);
                            }
                            else
                            {
                                Unesi(3, 1);
                            }
                        }
                    }
                    else if (rez2 == "Polje4")
                    {
                        if (Stanje[4] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(4, 0);
                            }
                            else
                            {
                                Unesi(4, 1);
                            }
                        }
                    }
                    else if (rez2 == "Polje5")
                    {
                        if (Stanje[5] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(5, 0);
                            }
                            else
                            {
                                Unesi(5, 1);
                            }
                        }
                    }
                    else if (rez2 == "Polje6")
                    {
                        if (Stanje[6] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(6, 0);
                            }
                            else
                            {
                                Unesi(6, 1);
                            }
                        }
                    }
                    else if (rez2 == "Polje7")
                    {
                        if (Stanje[7] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(7, 0);
                            }
                            else
                            {
                                Unesi(7, 1);
                            }
                        }
                    }
                    else if (rez2 == "Polje8")
                    {
                        if (Stanje[8] == -1)
                        {
                            if (Igrac1 == true)
                            {
                                Unesi(8, 0);
                            }
                            else
                            {
                                Unesi(8, 1);
                            }
                        }
                    }
                    else if (rez2.Equals("1PL"))
                    {
                        DugmeZvuk.Play();
                        Poruka.SetActive(false);
                        GornjiMulti.SetActive(false);
                        Singleplayer.SetActive(true);
                        SingleGornji.SetActive(true);
                        // The receivers are optional, so a missing method on Singleplayer is
                        // ignored. Deactivating this object afterwards stops its Update.
                        Singleplayer.SendMessage("Resetuj", 1, SendMessageOptions.DontRequireReceiver);
                        Singleplayer.SendMessage("UcitajStatistiku", SendMessageOptions.DontRequireReceiver);
                        gameObject.SetActive(false);
                    }
                    else if (rez2.Equals("ExitDugme"))
                    {
                        DugmeZvuk.Play();
                        loader.SetActive(true);
                    }
                    else if (rez2.Equals("OKDugme"))
                        NastaviIgru();
                    
                }
            }
            AnimacijaDugmeta(rez, 1);
        }
	}
    private string RaycastFunct(Vector3 tach)
    {
        RaycastHit hit;
        // Casts a ray from the main camera through the pointer, up to 30 units. It returns the hit
        // object's name, or "" when nothing is hit, so clickable objects must carry exactly these
        // names.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(tach + (Vector3.forward * 4.71f)), out hit, 30))
        {
            return hit.transform.name;
        }
        return "";
    }
    /// <summary>
    /// When on is 0, it remembers arg in pom and sets "dugmePritisnuto" to true; any other value
    /// clears it on the remembered object. GameObject.Find returns only active objects, so an
    /// inactive button gets no animation.
    /// </summary>
    private void AnimacijaDugmeta(string arg,int on)
    {
        if (on == 0)
        {
            pom = arg;
            if (GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>() != null)
                GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", true);
        }
        else
        {
            if (GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>() != null)
                GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", false);
        }
    }
}

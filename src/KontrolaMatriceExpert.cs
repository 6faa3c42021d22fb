/*
 * Runs a grid snake minigame whose state is a jagged int matrix holding one numeric code per cell:
 * head, straight body, corner, tail end, their "just ate" variants, and ordinary or special food.
 * Every step rewrites that matrix and then OsveziSliku repaints every prefab tile from it. Arrow
 * keys, on-screen buttons or swipes set the direction and call Move. Move advances the head, grows
 * or trims the tail list, applies food effects and handles collisions, then schedules the next
 * step through the PozoviMove coroutine. Bumping into something first grants one grace step; a
 * second bump in a row ends the run, and ResetujIPocniPonovo rebuilds the board. Newest-first
 * snapshots of the matrix and tail let VracanjeZmije replay them backward before Ozivi resumes
 * play.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Audio;

public class KontrolaMatriceExpert : MonoBehaviour
{
    public MiniGameContrloller mgc;
    public UnityEvent onAppleCollect;
    public AudioSource loopSong;
    public AudioMixer mixer;

    /// <summary>
    /// Parent of every tile created by NapraviPolja; its local position and scale are set at start
    /// and on every reset.
    /// </summary>
    public Transform drzacTable;
    /// <summary>
    /// Screen-space point that ProveriSvajp subtracts from the release position and that
    /// OdigrajRandom converts to world space.
    /// </summary>
    private Vector3 pocetnaPozicijaMis;
    private float vremePocetkaSvajpa;
    /// <summary>
    /// A mouse release is read as a swipe only while this is true, and every such release clears
    /// it.
    /// </summary>
    private bool poceoSvajp;
    /// <summary>
    /// Gains 5 per ordinary food and 15 per special food; OsveziScore pushes it to scoreText and
    /// KomunikacijaZmija.
    /// </summary>
    private int trenutanScore;
    public Camera HudCamera;
    private string rez2dKamera;
    /// <summary>
    /// Counts ordinary food only; at 20 the hint steps are marked done, and new food is placed only
    /// while the count is below 15.
    /// </summary>
    private int brojPojedenih = 0;
    private int brojSvihPojedenih = 0;
    public GameObject parceTablePrefab;
    /// <summary>
    /// Seconds between automatic steps. Timed special effects shift it by 0.04, and VratiBrzinu
    /// restores it from pravaBrzina.
    /// </summary>
    float brzinaZmije = 0.11f;
    int trenutnaDuzina = 6;
    /// <summary>
    /// Newest-first copies of matricaPolja. Index i belongs to the same step as sviRepovi[i]; Move
    /// keeps at most 20 entries.
    /// </summary>
    List<int[][]> matriceStanja = new List<int[][]>();
    /// <summary>
    /// Body cells ordered from the head: index 0 is the cell just behind the head and the last
    /// entry is the tail end. poljeMatrice is assigned field by field on an unassigned local, so it
    /// is a struct and each Insert stores a copy.
    /// </summary>
    List<poljeMatrice> tail = new List<poljeMatrice>();
    /// <summary>
    /// Newest-first tail snapshots kept index-aligned with matriceStanja so a replay can restore
    /// both together.
    /// </summary>
    List<List<poljeMatrice>> sviRepovi = new List<List<poljeMatrice>>();
    /// <summary>
    /// One color (0–9) per tail entry, aligned with tail by index; OsveziSliku paints tail[i] with
    /// bojeRepova[i].
    /// </summary>
    List<int> bojeRepova = new List<int>();
    float vremeCekanja = 0.15f;
    /// <summary>
    /// Steps left before an active special food disappears; shown as two digits in vremeSpec.
    /// </summary>
    int brojKorakaSpecijalka = 25;
    /// <summary>
    /// Cell of the current special food, or -1 when none is placed.
    /// </summary>
    int trenutnaSpecijalkaX = -1;
    int trenutnaSpecijalkaY = -1;
    /// <summary>
    /// False while Odbrojavanje is waiting, so NastaviIzPauze and Ozivi do not start a second
    /// countdown.
    /// </summary>
    bool mozeOdbrojavanje = true;
    int velicinaHrane = 5;
    /// <summary>
    /// Set at the end of each step from whether food was eaten. On the next step it adds 20 to the
    /// piece left behind the head (codes 41–54) and forbids entering the tail-end cell.
    /// </summary>
    private bool pojeoUPrethodnomKoraku = false;

    /// <summary>
    /// smerKretanja is the requested direction. prethodniSmerKretanja is the direction of the last
    /// completed step; it blocks reversals and selects corner pieces.
    /// </summary>
    private SmerKretanja smerKretanja;
    private SmerKretanja prethodniSmerKretanja;
    private SmerKretanja prethodnoStanjeSmera;

    /// <summary>
    /// Set in the Inspector. The starting body reaches sirinaMatrice/2 - 5, so the width must be at
    /// least 10. The head row visinaMatrice/2 + 2 needs a height of at least 5.
    /// </summary>
    public int sirinaMatrice;
    public int visinaMatrice;
    /// <summary>
    /// Indexed [x][y] with y increasing upward. Codes: 0 empty, 1–4 head right/left/up/down, 11–14
    /// tail end, 21–24 straight body, 31–34 corners, 41–54 the same after eating, 61–64 head facing
    /// food, 71 ordinary food, 72 and up special food.
    /// </summary>
    private int[][] matricaPolja;
    /// <summary>
    /// Copy of the codes at the last repaint. OsveziSliku still repaints every tile, and Ozivi
    /// fills it with -1.
    /// </summary>
    private int[][] prethodnamatricaPolja;
    /// <summary>
    /// Visited flags for the recursive body search started by NadjiRep.
    /// </summary>
    private bool[][] obidjeniMatrica;
    /// <summary>
    /// Tile transforms with the same [x][y] indexing as matricaPolja.
    /// </summary>
    private Transform[][] matricaObjekata;

    /// <summary>
    /// Becomes true only when a countdown finishes; touches and swipes are ignored until then.
    /// </summary>
    private bool poceoIgru = false;
    private int pozicijaGlaveX = 0;
    private int pozicijaGlaveY = 0;

    /// <summary>
    /// Random color (0–9) of the current ordinary food. Segments added while eating take this value
    /// before new food rerolls it.
    /// </summary>
    private int trenutnaBoja = 0;

    private int pozicijaHraneX = 0;
    private int pozicijaHraneY = 0;

    public TextMesh trenutanbrojCoina;
    /// <summary>
    /// Set by the first mouse release, which swaps the explanation screen for the gameplay screen
    /// and starts the first countdown.
    /// </summary>
    private bool PoceoJeIgru = false;
    public GameObject objasnjenjePocetak;
    public GameObject gameplayPocetak;
    public SnakeHelper snakeHelper;
    /// <summary>
    /// Makes SpawnSnake build the board once; OnClick also acts only after that.
    /// </summary>
    private bool oneTime = false;
    public BoxCollider background;
    /// <summary>
    /// Attempt counter for NadjiPraznoPolje; each caller resets it to 0 before searching.
    /// </summary>
    int dubinaRekurzije = 0;
    bool pojeoTrenutnuSpecijalku = false;
    bool specijalkaAktivna = false;
    public SpecijalkeTreca kontrolaSpec;
    public TextMesh vremeSpec;
    public TextMesh scoreText;
    private int brojKoina = 0;

    /// <summary>
    /// Rebuilt on every repaint. It holds 10 everywhere except tail cells, which take their
    /// bojeRepova color.
    /// </summary>
    int[][] matricaBojenja;
    /// <summary>
    /// While true, Move does nothing and schedules no further step.
    /// </summary>
    bool zabraniMove = false;
    /// <summary>
    /// True for a step triggered by the player; the delay before the next automatic step then gets
    /// an extra 0.06 s.
    /// </summary>
    bool prethodnoKliknuo = false;
    public GameObject odbrojavanjeGame;
    private bool odbrojavanjeUToku = false;
    public bool secondHint;
    /// <summary>
    /// Base step delay that timed special effects return to.
    /// </summary>
    float pravaBrzina = 0.11f;
    /// <summary>
    /// Grace flag: set by the first blocked step and cleared by any successful step.
    /// </summary>
    bool naSamrti = false;
    /// <summary>
    /// Set by a second blocked step in a row; input handlers and scheduling stop until a reset or
    /// Ozivi clears it.
    /// </summary>
    private bool krajIgre = false;
    /// <summary>
    /// Pending growth. Each plain step decrements it and trims the tail only when it drops below 0.
    /// From 3, the next three steps (2, 1, 0) grow the snake and the fourth trims.
    /// </summary>
    private int brojkaHrane = 0;
    bool poginuoJednom = false;
    bool once;

    public UnityEvent onFinish;
    /// <summary>
    /// When true, leaving the top row in column 9 or 10 sets didExit.
    /// </summary>
    private bool isExitOpen = false;
    /// <summary>
    /// Blocks all direction input. It also makes Move clear row 0 and schedule the board to close.
    /// </summary>
    public bool didExit = false;
    /// <summary>
    /// The first Move after exiting keeps the current direction; later ones force Levo.
    /// </summary>
    bool prviPut = true;
    /// <summary>
    /// Set by PronadjiJedanDeo when it meets a tail-end code to the right of a visited cell.
    /// </summary>
    private bool nasaoRep = false;

    /// <summary>
    /// Acts only on pause during a started, unfinished game with no dialog showing. It cancels the
    /// countdown and the pending step and hides the countdown object. It then re-allows the
    /// countdown so NastaviIzPauze starts a fresh one that ends by calling Move.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused && !krajIgre && !KontrolaDijalogaZmija.DijalogPrikazan && PoceoJeIgru)
        {
            StopCoroutine("Odbrojavanje");
            odbrojavanjeUToku = false;
            if (odbrojavanjeGame != null)
            {
                odbrojavanjeGame.SetActive(false);
            }
            StopCoroutine("PozoviMove");
            mozeOdbrojavanje = true;
            NastaviIzPauze();
        }
    }

    /// <summary>
    /// Sends ProveriVideoReklame to the Komunikacija object when one exists, then builds the game.
    /// </summary>
    private void Start()
    {
        if (GameObject.Find("Komunikacija") != null)
        {
            GameObject.Find("Komunikacija").SendMessage("ProveriVideoReklame", "minigames");
        }
        SpawnSnake ();
	}

	/// <summary>
	/// Runs its body only once. The background collider stays disabled until PokreniZmiju runs one
	/// second later.
	/// </summary>
	public void SpawnSnake()
	{
		if (!oneTime) {
			background.enabled=false;
			oneTime = true;
			Invoke ("PokreniZmiju", 1f);
		}
	}
    

	/// <summary>
	/// The matrix must exist before food is placed, and both the matrix and the tiles must exist
	/// before OsveziSliku. The final ClickRight and Move start the step loop heading right without
	/// waiting for a countdown.
	/// </summary>
	private void PokreniZmiju()
	{
		background.enabled=true;
		InicijalizujMatricu ();
		NapraviPolja (sirinaMatrice, visinaMatrice);
		PostaviObicnuHranu();
		OsveziSliku ();
		drzacTable.transform.localPosition = new Vector3(-0.59f, -1.41f, 0f);
        drzacTable.transform.localScale = new Vector3(1f, 1f, 1f);
		zabraniMove = false;
		ClickRight ();
		Move ("desnoklik");
	}

	/// <summary>
	/// Appends to tail, bojeRepova, matriceStanja and sviRepovi without clearing them, so callers
	/// must reset those lists first. Example with width 20 and height 16: head code 1 at (10,10),
	/// body code 21 at x 9 to 6, tail end 11 at (5,10), and tail
	/// [(9,10),(8,10),(7,10),(6,10),(5,10)].
	/// </summary>
	private void InicijalizujMatricu()
	{
        // Upisivanje 0 na svim poljima
        matricaPolja = new int[sirinaMatrice][];
        obidjeniMatrica = new bool[sirinaMatrice][];
        for (int i = 0; i < sirinaMatrice; i++)
        {
            matricaPolja[i] = new int[visinaMatrice];
            obidjeniMatrica[i] = new bool[visinaMatrice];
        }
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                matricaPolja[i][j] = 0;
            }
        }
        prethodnamatricaPolja = new int[sirinaMatrice][];
        for (int i = 0; i < sirinaMatrice; i++)
        {
            prethodnamatricaPolja[i] = new int[visinaMatrice];
        }

        // Postavljanje pocetne pozicije
        int sredinaSirina = sirinaMatrice / 2;
        // The head starts two rows above the vertical middle.
        int sredinaVisina = visinaMatrice / 2 + 2;
        matricaPolja[sredinaSirina][sredinaVisina] = 1;
        pozicijaGlaveX = sredinaSirina;
        pozicijaGlaveY = sredinaVisina;

        matricaPolja[sredinaSirina - 1][sredinaVisina] = 21;
        matricaPolja[sredinaSirina - 2][sredinaVisina] = 21;
        matricaPolja[sredinaSirina - 3][sredinaVisina] = 21;
        matricaPolja[sredinaSirina - 4][sredinaVisina] = 21;

        // The same struct local is reused; each Insert at 0 pushes earlier cells back, so x-1 ends
        // up first and x-5 last.
        poljeMatrice tempRep = new poljeMatrice();
        tempRep.y = sredinaVisina;
        tempRep.x = sredinaSirina - 5;
        tail.Insert(0, tempRep);
        tempRep.x = sredinaSirina - 4;
        tail.Insert(0, tempRep);
        tempRep.x = sredinaSirina - 3;
        tail.Insert(0, tempRep);
        tempRep.x = sredinaSirina - 2;
        tail.Insert(0, tempRep);
        tempRep.x = sredinaSirina - 1;
        tail.Insert(0, tempRep);

        // One random color per tail entry, keeping bojeRepova the same length as tail.
        bojeRepova.Insert(0, Random.Range(0, 10));
        bojeRepova.Insert(0, Random.Range(0, 10));
        bojeRepova.Insert(0, Random.Range(0, 10));
        bojeRepova.Insert(0, Random.Range(0, 10));
        bojeRepova.Insert(0, Random.Range(0, 10));


        // The tail-end piece sits at tail's last entry, x-5.
        matricaPolja[sredinaSirina-5][sredinaVisina] = 11;

        //Matrica sa prethodnog koraka
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                prethodnamatricaPolja[i][j] = 0;
            }
        }

        // Snimanje 20 puta pocetnog stanja
        int[][] temp = new int[sirinaMatrice][];
        for (int i = 0; i < sirinaMatrice; i++)
        {
            temp[i] = new int[visinaMatrice];
        }
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                temp[i][j] = matricaPolja[i][j];
            }
        }
        for (int i = 0; i < 20; i++)
        {
            matriceStanja.Insert(0, temp);
        }

        // Snimanje 20 puta repa
        List<poljeMatrice> tempLista = new List<poljeMatrice>();
        for (int i = 0; i < tail.Count; i++)
        {
            tempLista.Insert(0, tail.ElementAt(tail.Count - 1 - i));
        }
        for (int i = 0; i < 20; i++)
        {
            sviRepovi.Insert(0, tempLista);
        }
    }

	/// <summary>
	/// Destroys the previous tiles using the passed sizes, so these must match the dimensions that
	/// built matricaObjekata. Tile (i,j) is placed 0.2445 units per cell from the origin below. For
	/// example, (2,3) lands at (-1.8292502, -0.05575) before being parented to drzacTable.
	/// </summary>
	private void NapraviPolja(int sirina, int visina)
	{
	    float sirinaOsne = -2.3182502f;
	    float visinaOsne = -0.78925f;
	    if (matricaObjekata != null)
	    {
	        for (int i = 0; i < sirina; i++)
	        {
	            for (int j = 0; j < visina; j++)
	            {
	                DestroyImmediate(matricaObjekata[i][j].gameObject);
	            }
	        }
	    }

	    matricaObjekata = new Transform[sirina][];
	    for (int i = 0; i < sirina; i++)
	    {
	        matricaObjekata[i] = new Transform[visina];
	    }

	    for (int i = 0; i < sirina; i++)
	    {
	        for (int j = 0; j < visina; j++)
	        {
	            GameObject parce = Instantiate(parceTablePrefab,
	                new Vector3(sirinaOsne + i * 0.2445f, visinaOsne + j * 0.2445f, 0f), Quaternion.identity);
	            matricaObjekata[i][j] = parce.transform;
                parce.transform.parent = drzacTable;
	        }
	    }
	}

	/// <summary>
	/// Maps a cell code to a TipParceta piece and a color argument. Body, corner and eaten pieces,
	/// plus codes 78–81, use matricaBojenja. Heads, tail ends and codes 72–77 use 10, and ordinary
	/// food uses trenutnaBoja. Any other code leaves the tile unchanged.
	/// </summary>
	private void PromeniPolje(int x, int y, int vrednost)
	{
        ParceTableExpert parceTable = matricaObjekata[x][y].GetComponent<ParceTableExpert>();
        int mat = matricaBojenja[x][y];
        if (vrednost == 0) { parceTable.UkljuciDeo(TipParceta.PraznoPolje, 10); }
        else if (vrednost == 1) { parceTable.UkljuciDeo(TipParceta.GlavaDesno, 10); }
        else if (vrednost == 2) { parceTable.UkljuciDeo(TipParceta.GlavaLevo, 10); }
        else if (vrednost == 3) { parceTable.UkljuciDeo(TipParceta.GlavaGore, 10); }
        else if (vrednost == 4) { parceTable.UkljuciDeo(TipParceta.GlavaDole, 10); }
        else if (vrednost == 11) { parceTable.UkljuciDeo(TipParceta.RepDesno, 10); }
        else if (vrednost == 12) { parceTable.UkljuciDeo(TipParceta.RepLevo, 10); }
        else if (vrednost == 13) { parceTable.UkljuciDeo(TipParceta.RepGore, 10); }
        else if (vrednost == 14) { parceTable.UkljuciDeo(TipParceta.RepDole, 10); }
        else if (vrednost == 21) { parceTable.UkljuciDeo(TipParceta.NormalnoDesno, mat); }
        else if (vrednost == 22) { parceTable.UkljuciDeo(TipParceta.NormalnoLevo, mat); }
        else if (vrednost == 23) { parceTable.UkljuciDeo(TipParceta.NormalnoGore, mat); }
        else if (vrednost == 24) { parceTable.UkljuciDeo(TipParceta.NormalnoDole, mat); }
        // OBICNE KRIVINE
        else if (vrednost == 31) { parceTable.UkljuciDeo(TipParceta.Krivina1, mat); }
        else if (vrednost == 32) { parceTable.UkljuciDeo(TipParceta.Krivina2, mat); }
        else if (vrednost == 33) { parceTable.UkljuciDeo(TipParceta.Krivina3, mat); }
        else if (vrednost == 34) { parceTable.UkljuciDeo(TipParceta.Krivina4, mat); }
        // POJEDENO RAVNO
        else if (vrednost == 41) { parceTable.UkljuciDeo(TipParceta.PojedenoDesno, mat); }
        else if (vrednost == 42) { parceTable.UkljuciDeo(TipParceta.PojedenoLevo, mat); }
        else if (vrednost == 43) { parceTable.UkljuciDeo(TipParceta.PojedenoGore, mat); }
        else if (vrednost == 44) { parceTable.UkljuciDeo(TipParceta.PojedenoDole, mat); }
        // POJEDENE KRIVINE
        else if (vrednost == 51) { parceTable.UkljuciDeo(TipParceta.PojedenoKrivina1, mat); }
        else if (vrednost == 52) { parceTable.UkljuciDeo(TipParceta.PojedenoKrivina2, mat); }
        else if (vrednost == 53) { parceTable.UkljuciDeo(TipParceta.PojedenoKrivina3, mat); }
        else if (vrednost == 54) { parceTable.UkljuciDeo(TipParceta.PojedenoKrivina4, mat); }
        // POJEDENE GLAVE
        else if (vrednost == 61) { parceTable.UkljuciDeo(TipParceta.GlavaPojedenoDesno, 10); }
        else if (vrednost == 62) { parceTable.UkljuciDeo(TipParceta.GlavaPojedenoLevo, 10); }
        else if (vrednost == 63) { parceTable.UkljuciDeo(TipParceta.GlavaPojedenoGore, 10); }
        else if (vrednost == 64) { parceTable.UkljuciDeo(TipParceta.GlavaPojedenoDole, 10); }
        // HRANA
        else if (vrednost == 71) { parceTable.UkljuciDeo(TipParceta.Hrana, trenutnaBoja); }
        else if (vrednost == 72) { parceTable.UkljuciDeo(TipParceta.HranaSpec1Levo, 10); }
        else if (vrednost == 73) { parceTable.UkljuciDeo(TipParceta.HranaSpec1Desno, 10); }
        else if (vrednost == 74) { parceTable.UkljuciDeo(TipParceta.HranaSpec2Levo, 10); }
        else if (vrednost == 75) { parceTable.UkljuciDeo(TipParceta.HranaSpec2Desno, 10); }
        else if (vrednost == 76) { parceTable.UkljuciDeo(TipParceta.HranaSpec3Levo, 10); }
        else if (vrednost == 77) { parceTable.UkljuciDeo(TipParceta.HranaSpec3Desno, 10); }
        else if (vrednost == 78) { parceTable.UkljuciDeo(TipParceta.HranaSpec4Levo, mat); }
        else if (vrednost == 79) { parceTable.UkljuciDeo(TipParceta.HranaSpec4Desno, mat); }
        else if (vrednost == 80) { parceTable.UkljuciDeo(TipParceta.HranaSpec5Levo, mat); }
        else if (vrednost == 81) { parceTable.UkljuciDeo(TipParceta.HranaSpec5Desno, mat); }
	}

	/// <summary>
	/// Samples random cells recursively until it finds an empty one (code 0). After 40 tries it
	/// returns {-1,-1}, so on a crowded board food may not appear. The counter is not reset here.
	/// </summary>
	private int[] NadjiPraznoPolje()
	{
		int pozSirina = Random.Range(0, sirinaMatrice);
		int pozVisina = Random.Range(0, visinaMatrice);

		dubinaRekurzije++;

		if (dubinaRekurzije > 40) {
			return new int[]{ -1, -1 };
		}

		if (matricaPolja [pozSirina] [pozVisina] == 0) {
			return new int[]{ pozSirina, pozVisina };
		} else {
			return NadjiPraznoPolje ();
		}
	}
    /// <summary>
    /// Only while the step delay is above 0.11 s does placing food lower both the current and base
    /// delay by 0.005 s. For example, 0.15 and 0.11 become 0.145 and 0.105.
    /// </summary>
    private void PostaviObicnuHranu()
    {
        if (brzinaZmije > 0.11f)
        {
            brzinaZmije -= 0.005f;
            pravaBrzina -= 0.005f;
        }
        int[] pozicije = new int[2];
        dubinaRekurzije = 0;
        pozicije = NadjiPraznoPolje();
        if (pozicije[0] != -1)
        {
            // A new color is chosen only when a cell was found; otherwise the board has no
            // ordinary food.
            trenutnaBoja = Random.Range(0, 10);
            matricaPolja[pozicije[0]][pozicije[1]] = 71;
        }
    }
    /// <summary>
    /// Clears the special food's cell only while it is active. It then blanks the label, resets the
    /// coordinates to -1 and hides every indicator through kontrolaSpec.
    /// </summary>
    private void UgasiSpecijalku()
    {
        if (trenutnaSpecijalkaX > -1 && specijalkaAktivna)
        {
            matricaPolja[trenutnaSpecijalkaX][trenutnaSpecijalkaY] = 0;
        }
        brojKorakaSpecijalka = -1;
        PostaviBrojZaSpecijalku(-1);
        trenutnaSpecijalkaX = -1;
        trenutnaSpecijalkaY = -1;
        specijalkaAktivna = false;
        kontrolaSpec.IskljuciSve();
    }
    /// <summary>
    /// Picks a code from 72 to 76 with Random.Range(0, 5). The same index selects the indicator
    /// child, and the food lasts 25 steps unless eaten.
    /// </summary>
    private void PostaviSpecijalnuHranu()
    {
        trenutnaSpecijalkaX = -1;
        trenutnaSpecijalkaY = -1;
        dubinaRekurzije = 0;
        int[] pozicije = new int[2];
        pozicije = NadjiPraznoPolje();
        if (pozicije[0] != -1)
        {
            pojeoTrenutnuSpecijalku = false;
            specijalkaAktivna = true;
            int specijalka = Random.Range(0, 5);
            matricaPolja[pozicije[0]][pozicije[1]] = 72 + specijalka;
            trenutnaSpecijalkaX = pozicije[0];
            trenutnaSpecijalkaY = pozicije[1];
            brojKorakaSpecijalka = 25;
            PostaviBrojZaSpecijalku(brojKorakaSpecijalka);
            kontrolaSpec.UkljuciDete(specijalka);
        }
    }
    /// <summary>
    /// Pads to two digits: 7 shows as "07", 25 as "25", and -1 empties the label.
    /// </summary>
    private void PostaviBrojZaSpecijalku(int spec)
    {
        if (spec == -1)
        {
            vremeSpec.text = "";
        }
        else if (spec < 10)
        {
            vremeSpec.text = "0" + spec.ToString();
        }
        else
        {
            vremeSpec.text = spec.ToString();
        }
    }
    /// <summary>
    /// Writes the score to the label and copies score and coins into the static fields of
    /// KomunikacijaZmija.
    /// </summary>
    private void OsveziScore()
    {
        scoreText.text = trenutanScore.ToString();
        KomunikacijaZmija.trenutanSkor = trenutanScore;
        KomunikacijaZmija.brojKoina = brojKoina;
    }

    /// <summary>
    /// The color pass must run before the tile pass because PromeniPolje reads matricaBojenja.
    /// bojeRepova must be at least as long as tail.
    /// </summary>
    private void OsveziSliku()
    {

        // Beli repovi bojenje

        matricaBojenja = new int[sirinaMatrice][];
        for (int i = 0; i < sirinaMatrice; i++)
        {
            matricaBojenja[i] = new int[visinaMatrice];
        }
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                matricaBojenja[i][j] = 10;
            }
        }
        // Only tail cells get a color; the head and all other cells keep 10.
        for (int i = 0; i < tail.Count; i++)
        {
            matricaBojenja[tail.ElementAt(i).x][tail.ElementAt(i).y] = bojeRepova.ElementAt(i);
        }
        // Every tile is repainted on every call, whether or not its code changed.
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                PromeniPolje(i, j, matricaPolja[i][j]);
                if (prethodnamatricaPolja[i][j] != matricaPolja[i][j])
                {
                    prethodnamatricaPolja[i][j] = matricaPolja[i][j];
                }
            }
        }


    }

    /// <summary>
    /// Started by name so that StopCoroutine("PozoviMove") can cancel it. Move stops any pending
    /// instance before scheduling the next one, so only one step is pending at a time.
    /// </summary>
    private IEnumerator PozoviMove(float vreme)
    {
        yield return new WaitForSeconds(vreme);
        Move("korutina");
    }

    public void CheckSetPlayToastMsg()
    {
    }

    /// <summary>
    /// Keys are polled with GetKey, so a held key is seen every frame. Move then records the new
    /// direction as prethodniSmerKretanja, and later frames fail the perpendicular check, so
    /// holding a key gives one immediate step.
    /// </summary>
    private void Update()
    {
		if (Input.GetKey(KeyCode.RightArrow))
		{
			if (didExit) {
				return;
			}
            prethodnoStanjeSmera = smerKretanja;
            // A turn is accepted only at right angles to the last completed step, so the snake
            // cannot reverse into itself.
            if (prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno)
            {
                zabraniMove = true;
                StopCoroutine("PozoviMove");
                smerKretanja = SmerKretanja.Desno;
                prethodnoKliknuo = true;
                if (!krajIgre)
                {
                    zabraniMove = false;
                    Move("desno");
                }
            }
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			if (didExit) {
				return;
			}
            prethodnoStanjeSmera = smerKretanja;
			if (prethodniSmerKretanja != SmerKretanja.Gore && prethodniSmerKretanja != SmerKretanja.Dole)
            {
                zabraniMove = true;
                StopCoroutine("PozoviMove");
                smerKretanja = SmerKretanja.Dole;
                prethodnoKliknuo = true;
                if (!krajIgre)
                {
                    zabraniMove = false;
                    Move("dole");
                }
            }
		}
		else if (Input.GetKey(KeyCode.LeftArrow))
		{
			if (didExit) {
				return;
			}
            prethodnoStanjeSmera = smerKretanja;
            if (prethodniSmerKretanja != SmerKretanja.Desno && prethodniSmerKretanja != SmerKretanja.Levo)
            {
                zabraniMove = true;
                StopCoroutine("PozoviMove");
                smerKretanja = SmerKretanja.Levo;
                prethodnoKliknuo = true;
                if (!krajIgre)
                {
                    zabraniMove = false;
                    Move("levo");
                }
            }
		}
		else if (Input.GetKey(KeyCode.UpArrow))
		{
			if (didExit) {
				return;
			}
            prethodnoStanjeSmera = smerKretanja;
            if (prethodniSmerKretanja != SmerKretanja.Gore && prethodniSmerKretanja != SmerKretanja.Dole)
            {
                zabraniMove = true;
                StopCoroutine("PozoviMove");
                smerKretanja = SmerKretanja.Gore;
                prethodnoKliknuo = true;
                if (!krajIgre)
                {
                    zabraniMove = false;
                    Move("gore");
                }
            }
		}
		// The first mouse release leaves the explanation screen and starts the first countdown.
		if (Input.GetMouseButtonUp (0) && !PoceoJeIgru) {
			PoceoJeIgru = true;
			objasnjenjePocetak.SetActive (false);
			gameplayPocetak.SetActive (true);
            StartCoroutine(Odbrojavanje());
		}
        // Each new touch is raycast against the HUD camera once play has started; the hit name
        // goes to KlikNa2DObjekat after the countdown.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began && !krajIgre && PoceoJeIgru)
            {
                rez2dKamera = RaycastFunct2DCamera(Input.GetTouch(i).position);
                if (poceoIgru)
                {
                    KlikNa2DObjekat(rez2dKamera);
                }
            }
        }
        // Before the first countdown ends, a release only clears the swipe flag.
        if (Input.GetMouseButtonUp(0) && !krajIgre)
        {
            if (poceoIgru)
            {
                if (poceoSvajp)
                {
                    poceoSvajp = false;
                    ProveriSvajp(Input.mousePosition);
                }
            }
            else
            {
                poceoSvajp = false;
            }
        }
	}

    /// <summary>
    /// Turns toward the screen point pocetnaPozicijaMis relative to the head. The head's world
    /// position is derived from its grid cell with 0.2345 spacing. Moving horizontally turns up if
    /// the point is above the head, otherwise down. Moving vertically turns right if the point is
    /// to the right, otherwise left. The step then runs immediately.
    /// </summary>
    private void OdigrajRandom()
    {
        float sirinaOsne = -0.2345f * sirinaMatrice / 2 + 0.0577f +
    0.0577f;
        float visinaOsne = -0.2345f * visinaMatrice / 2;
        visinaOsne += 1.8748f;
        Vector3 pozicijaGlave = new Vector3(sirinaOsne + pozicijaGlaveX * 0.2345f, visinaOsne + pozicijaGlaveY * 0.2344f, 0);
        Vector3 world = HudCamera.ScreenToWorldPoint(pocetnaPozicijaMis);
        if (smerKretanja == SmerKretanja.Desno || smerKretanja == SmerKretanja.Levo)
        {
            if (world.y > pozicijaGlave.y)
            {
                smerKretanja = SmerKretanja.Gore;
            }
            else
            {
                smerKretanja = SmerKretanja.Dole;
            }
        }
        else if (smerKretanja == SmerKretanja.Gore || smerKretanja == SmerKretanja.Dole)
        {
            if (world.x > pozicijaGlave.x)
            {
                smerKretanja = SmerKretanja.Desno;
            }
            else
            {
                smerKretanja = SmerKretanja.Levo;
            }
        }
        zabraniMove = true;
        StopCoroutine("PozoviMove");
        prethodnoKliknuo = true;
        if (!krajIgre)
        {
            zabraniMove = false;
            Move("desnoklik");
        }
    }

	/// <summary>
	/// Classifies the drag by quadrant and dominant axis, falling back to the other axis when the
	/// main one would reverse the last step. Example: a drag of (+50, +20) is x-dominant, so it
	/// gives Desno unless the last step was Levo, in which case it gives Gore. No step is triggered
	/// here; the new direction applies on the next scheduled Move.
	/// </summary>
	private void ProveriSvajp(Vector3 finalnaPozicijaMisa)
	{
	    float razlikaX = finalnaPozicijaMisa.x - pocetnaPozicijaMis.x;
	    float razlikaY = finalnaPozicijaMisa.y - pocetnaPozicijaMis.y;
	    if (razlikaX >= 0 && razlikaY >= 0)
	    {
	        if (razlikaX > razlikaY)
	        {
                if (prethodniSmerKretanja != SmerKretanja.Levo)
                {
                    smerKretanja = SmerKretanja.Desno;
                }
                else if (prethodniSmerKretanja != SmerKretanja.Dole)
                {
                    smerKretanja = SmerKretanja.Gore;
                }
	        }
	        else
	        {
                if (prethodniSmerKretanja != SmerKretanja.Dole)
                {
                    smerKretanja = SmerKretanja.Gore;
                }
                else if (prethodniSmerKretanja != SmerKretanja.Levo)
                {
                    smerKretanja = SmerKretanja.Desno;
                }
	        }
	    }
        //ODE DESNO NA DOLE
        else if (razlikaX >= 0 && razlikaY < 0)
        {
            if (razlikaX > Mathf.Abs(razlikaY))
            {
                if (prethodniSmerKretanja != SmerKretanja.Levo)
                {
                    smerKretanja = SmerKretanja.Desno;
                }
                else if (prethodniSmerKretanja != SmerKretanja.Gore)
                {
                    smerKretanja = SmerKretanja.Dole;
                }
            }
            else
            {
                if (prethodniSmerKretanja != SmerKretanja.Gore)
                {
                    smerKretanja = SmerKretanja.Dole;
                }
                else if (prethodniSmerKretanja != SmerKretanja.Levo)
                {
                    smerKretanja = SmerKretanja.Desno;
                }
            }
        }
        else if (razlikaX < 0 && razlikaY >= 0)
        {
            if (Mathf.Abs(razlikaX) > razlikaY)
            {
                if (prethodniSmerKretanja != SmerKretanja.Desno)
                {
                    smerKretanja = SmerKretanja.Levo;
                }
                else if (prethodniSmerKretanja != SmerKretanja.Dole)
                {
                    smerKretanja = SmerKretanja.Gore;
                }
            }
            else
            {
                if (prethodniSmerKretanja != SmerKretanja.Dole)
                {
                    smerKretanja = SmerKretanja.Gore;
                }
                else if (prethodniSmerKretanja != SmerKretanja.Desno)
                {
                    smerKretanja = SmerKretanja.Levo;
                }
            }
        }
        else
        {
            float x = Mathf.Abs(razlikaX);
            float y = Mathf.Abs(razlikaY);
            if (x > y)
            {
                if (prethodniSmerKretanja != SmerKretanja.Desno)
                {
                    smerKretanja = SmerKretanja.Levo;
                }
                else if (prethodniSmerKretanja != SmerKretanja.Gore)
                {
                    smerKretanja = SmerKretanja.Dole;
                }
            }
            else
            {
                if (prethodniSmerKretanja != SmerKretanja.Gore)
                {
                    smerKretanja = SmerKretanja.Dole;
                }
                else if (prethodniSmerKretanja != SmerKretanja.Desno)
                {
                    smerKretanja = SmerKretanja.Levo;
                }
            }
        }
	}

	private void KlikNa2DObjekat(string imeObjekta)
	{
		
	}

	/// <summary>
	/// Pattern shared by all four button handlers: accept only a perpendicular turn, cancel the
	/// pending step, and run Move at once. The next delay gets the extra 0.06 s. The handler
	/// vibrates only when the turn is accepted, and it needs an object named KomunikacijaZmija in
	/// the scene.
	/// </summary>
	public void ClickUp()
	{
		if (didExit) {
			return;
		}
        if (prethodniSmerKretanja != SmerKretanja.Dole && prethodniSmerKretanja != SmerKretanja.Gore)
        {
            zabraniMove = true;
            StopCoroutine("PozoviMove");
            smerKretanja = SmerKretanja.Gore;
            prethodnoKliknuo = true;
            if (!krajIgre)
            {
                zabraniMove = false;
                Move("goreklik");
            }
            GameObject.Find("KomunikacijaZmija").SendMessage("Vibriraj");
        }
	}
	/// <summary>
	/// PokreniZmiju also calls this to start the game heading right.
	/// </summary>
	public void ClickRight()
	{
		if (didExit) {
			return;
		}
        if (prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno)
        {
            zabraniMove = true;
            StopCoroutine("PozoviMove");
            smerKretanja = SmerKretanja.Desno;
            prethodnoKliknuo = true;
            if (!krajIgre)
            {
                zabraniMove = false;
                Move("desnoklik");
            }
            GameObject.Find("KomunikacijaZmija").SendMessage("Vibriraj");
        }
	}
	public void ClickDown()
	{
		if (didExit) {
			return;
		}
        if (prethodniSmerKretanja != SmerKretanja.Gore && prethodniSmerKretanja != SmerKretanja.Dole)
        {
            zabraniMove = true;
            StopCoroutine("PozoviMove");
            smerKretanja = SmerKretanja.Dole;
            prethodnoKliknuo = true;
            if (!krajIgre)
            {
                zabraniMove = false;
                Move("dole klik");
            }
            GameObject.Find("KomunikacijaZmija").SendMessage("Vibriraj");
        }
	}
	public void ClickLeft()
	{
		if (didExit) {
			return;
		}
        if (prethodniSmerKretanja != SmerKretanja.Desno && prethodniSmerKretanja != SmerKretanja.Levo)
        {
            zabraniMove = true;
            StopCoroutine("PozoviMove");
            smerKretanja = SmerKretanja.Levo;
            prethodnoKliknuo = true;
            if (!krajIgre)
            {
                zabraniMove = false;
                Move("levoklik");
            }
            GameObject.Find("KomunikacijaZmija").SendMessage("Vibriraj");
        }
	}

	/// <summary>
	/// Holds mozeOdbrojavanje false for 1.3 s, then takes one step, which restarts the step loop.
	/// poceoIgru becomes true only after that first step.
	/// </summary>
	private IEnumerator Odbrojavanje()
	{
		odbrojavanjeUToku = true;
		zabraniMove = false;
		mozeOdbrojavanje = false;
		yield return new WaitForSeconds(1.3f);
		Move("odbrojavanje");
		mozeOdbrojavanje = true;
		poceoIgru = true;
		odbrojavanjeUToku = false;
	}

	/// <summary>
	/// Starts a countdown by name only when none is waiting.
	/// </summary>
	public void NastaviIzPauze()
	{
		if (mozeOdbrojavanje) {
			StartCoroutine ("Odbrojavanje");
		}
	}

    /// <summary>
    /// Returns the name of the first collider within 30 units along the HUD camera ray, or an empty
    /// string on a miss.
    /// </summary>
    private string RaycastFunct2DCamera(Vector3 tach)
    {
        RaycastHit hit;
        if (Physics.Raycast(HudCamera.ScreenPointToRay(tach + Vector3.forward * 4.71f), out hit, 30f))
        {
            return hit.transform.name;
        }
        return "";
    }

    /// <summary>
    /// Moves the head one cell with wraparound; with width 20, x = 19 moving right becomes 0. The
    /// head code is 1–4 by direction, plus 60 when the cell beyond the new head holds code 71 or
    /// higher. This draws the head as facing food one step ahead.
    /// </summary>
    private void PodesiSledecePolje(int x, int y, SmerKretanja smer)
    {
        int postavi = 0;
        if (smer == SmerKretanja.Desno)
        {
            postavi = 1;
            x++;
            if (x >= sirinaMatrice)
            {
                x = 0;
            }
        }
        else if (smer == SmerKretanja.Levo)
        {
            postavi = 2;
            x--;
            if (x == -1)
            {
                x = sirinaMatrice - 1;
            }
        }
        else if (smer == SmerKretanja.Gore)
        {
            postavi = 3;
            y++;
            if (y >= visinaMatrice)
            {
                y = 0;
            }
        }
        else if (smer == SmerKretanja.Dole)
        {
            postavi = 4;
            y--;
            if (y == -1)
            {
                y = visinaMatrice - 1;
            }
        }
        if (ProveriSledecePolje(x, y, smer) > 70)
        {
            postavi += 60;
        }
        matricaPolja[x][y] = postavi;
        pozicijaGlaveX = x;
        pozicijaGlaveY = y;
    }

    /// <summary>
    /// Returns the code of the neighbor in direction smer, wrapping at the edges. Moving up past
    /// the top wraps to row 0 and can set didExit. Any target row at index 18 or above reports
    /// -1000, which Move treats as a collision.
    /// </summary>
    private int ProveriSledecePolje(int x, int y, SmerKretanja smer)
    {

        if (smer == SmerKretanja.Desno)
        {
            x++;
            if (x >= sirinaMatrice)
            {
                x = 0;
            }

        }
        else if (smer == SmerKretanja.Levo)
        {
            x--;
            if (x == -1)
            {
                x = sirinaMatrice - 1;
            }
        }
        else if (smer == SmerKretanja.Gore)
        {
            y++;
            if (y >= visinaMatrice)
            {
                y = 0;
                if (isExitOpen && (x == 10 || x == 9))
                {
                    didExit = true;
                }
            }
        }
        else if (smer == SmerKretanja.Dole)
        {
            y--;
            if (y == -1)
            {
                y = visinaMatrice - 1;
            }
        }
        if (y >= 18)
        {
            return -1000;
        }
        return matricaPolja[x][y];
    }

    /// <summary>
    /// Writes the piece for the cell the head just left. It is a straight piece 21–24 when the
    /// direction is unchanged, or a corner 31–34 chosen by the new and previous directions. It adds
    /// 20 when food was eaten on the previous step. Example: going up, then turning right gives 31,
    /// or 51 right after eating.
    /// </summary>
    private void PodesiPoljeIzaGlave(int x, int y)
    {
        int pojedeno = 0;
        if (pojeoUPrethodnomKoraku)
        {
            pojedeno = 20;
        }
        if (smerKretanja == prethodniSmerKretanja)
        {
            if (smerKretanja == SmerKretanja.Desno)
            {
                matricaPolja[x][y] = 21;
            }
            else if (smerKretanja == SmerKretanja.Levo)
            {
                matricaPolja[x][y] = 22;
            }
            else if (smerKretanja == SmerKretanja.Gore)
            {
                matricaPolja[x][y] = 23;
            }
            else if (smerKretanja == SmerKretanja.Dole)
            {
                matricaPolja[x][y] = 24;
            }
        }
        else if (smerKretanja == SmerKretanja.Desno)
        {
            if (prethodniSmerKretanja == SmerKretanja.Gore)
            {
                matricaPolja[x][y] = 31;
            }
            else if (prethodniSmerKretanja == SmerKretanja.Dole)
            {
                matricaPolja[x][y] = 32;
            }
        }
        else if (smerKretanja == SmerKretanja.Levo)
        {
            if (prethodniSmerKretanja == SmerKretanja.Gore)
            {
                matricaPolja[x][y] = 33;
            }
            else if (prethodniSmerKretanja == SmerKretanja.Dole)
            {
                matricaPolja[x][y] = 34;
            }
        }
        else if (smerKretanja == SmerKretanja.Gore)
        {
            if (prethodniSmerKretanja == SmerKretanja.Desno)
            {
                matricaPolja[x][y] = 34;
            }
            else if (prethodniSmerKretanja == SmerKretanja.Levo)
            {
                matricaPolja[x][y] = 32;
            }
        }
        else if (smerKretanja == SmerKretanja.Dole)
        {
            if (prethodniSmerKretanja == SmerKretanja.Desno)
            {
                matricaPolja[x][y] = 33;
            }
            else if (prethodniSmerKretanja == SmerKretanja.Levo)
            {
                matricaPolja[x][y] = 31;
            }
        }
        matricaPolja[x][y] += pojedeno;
    }

    /// <summary>
    /// Has effect only after the board exists. It hides the gameplay screen and mutes the music. It
    /// sets the "snakeSound" mixer level to 0 or -80 from the saved music setting (default true),
    /// then resumes after one second.
    /// </summary>
    public void OnClick()
    {
        if (oneTime)
        {
            gameplayPocetak.SetActive(false);
            MusicController._instance.MuteMusic();
            if (PlayerPrefsX.GetBool("music", true))
            {
                mixer.SetFloat("snakeSound", 0);
            }
            else
            {
                mixer.SetFloat("snakeSound", -80);
            }
            Invoke("NastaviKretanje", 1f);
        }
    }
	/// <summary>
	/// Restarts the step loop in the last completed direction. zabraniMove must be cleared first or
	/// Move would do nothing.
	/// </summary>
	private void NastaviKretanje()
	{
		gameplayPocetak.SetActive (true);
        zabraniMove = false;

		if(prethodniSmerKretanja==SmerKretanja.Levo){Move ("levoklik");}
		else if(prethodniSmerKretanja==SmerKretanja.Desno){Move ("desnoklik");}
		else if(prethodniSmerKretanja==SmerKretanja.Gore){Move ("goreklik");}
		else if(prethodniSmerKretanja==SmerKretanja.Dole){Move ("doleklik");}
    }
	/// <summary>
	/// A pending PozoviMove still fires, but Move returns without scheduling another step, so the
	/// loop stops until NastaviKretanje clears the flag.
	/// </summary>
	public void OnClose()
	{
		zabraniMove = true;
            gameplayPocetak.SetActive(false);
        Invoke("UnmuteDelay", 0.8f);
    }

    private void UnmuteDelay()
    {
        MusicController._instance.UnmuteMusic();
    }

    /// <summary>
    /// Needs at least two tail entries. It empties the tail-end cell and turns the new last cell
    /// into a tail-end piece (11–14) from its own code and the old tail-end code. Straight pieces
    /// use code % 10 + 10, so 23 or 43 becomes 13. Corners also check whether the old tail end was
    /// 11 or 12; for example, 31 becomes 14 after a 12 and 11 otherwise.
    /// </summary>
    private void PomeriRep()
    {
        poljeMatrice poslednji = tail.Last();
        poljeMatrice predposlednji = tail.ElementAt(tail.Count - 2);
        int postojeciPoslednji = matricaPolja[poslednji.x][poslednji.y];
        matricaPolja[poslednji.x][poslednji.y] = 0;
        int postojeci = matricaPolja[predposlednji.x][predposlednji.y];
        if (postojeci == 31 || postojeci == 51)
        {
            if (postojeciPoslednji == 12)
                matricaPolja[predposlednji.x][predposlednji.y] = 14;
            else matricaPolja[predposlednji.x][predposlednji.y] = 11;
        }
        else if (postojeci == 32 || postojeci == 52)
        {
            if (postojeciPoslednji == 12)
                matricaPolja[predposlednji.x][predposlednji.y] = 13;
            else matricaPolja[predposlednji.x][predposlednji.y] = 11;
        }
        else if (postojeci == 33 || postojeci == 53)
        {
            if (postojeciPoslednji == 11)
                matricaPolja[predposlednji.x][predposlednji.y] = 14;
            else matricaPolja[predposlednji.x][predposlednji.y] = 12;
        }
        else if (postojeci == 34 || postojeci == 54)
        {
            if (postojeciPoslednji == 11)
                matricaPolja[predposlednji.x][predposlednji.y] = 13;
            else matricaPolja[predposlednji.x][predposlednji.y] = 12;
        }
        else
        {
            int jeste = postojeci % 10;
            matricaPolja[predposlednji.x][predposlednji.y] = jeste + 10;
        }

        // Removes the last entry and pushes a fresh copy of the shortened tail onto the history,
        // matching the count to matriceStanja.
        tail.RemoveAt(tail.Count - 1);
        List<poljeMatrice> tempRep = new List<poljeMatrice>();
        for (int i = 0; i < tail.Count; i++)
        {
            tempRep.Insert(0, tail.ElementAt(tail.Count - 1 - i));
        }
        sviRepovi.Insert(0, tempRep);
        if (sviRepovi.Count > 1 && sviRepovi.ElementAt(0) == sviRepovi.ElementAt(1) && sviRepovi.Count > 20)
        {
            sviRepovi.RemoveAt(sviRepovi.Count - 1);
        }
    }

    public void SetSecondHint()
	{
        secondHint = true;
	}

    /// <summary>
    /// Plays the error sound and, the first time after the hint was earned, updates the hint toast
    /// and steps. After 0.2 s it resets every field, clearing the lists before InicijalizujMatricu
    /// appends to them. It then rebuilds tiles and food, resets the exit sprite and the digit
    /// sprites, and starts stepping again with the apple counter at 15.
    /// </summary>
    private IEnumerator ResetujIPocniPonovo()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        if (once && !HintWithAssets.instance.stepsDone[4])
        {
            if (!secondHint)
            {
                HintWithAssets.instance.SetPlayToastMsg(false);
                HintWithAssets.instance.SetStepNotDone(2);
            }
            else
            {
                HintWithAssets.instance.SetPlayToastMsg(true);
            }
            once = false;
        }
        yield return new WaitForSeconds(0.2f);
        tail = new List<poljeMatrice>();
        sviRepovi = new List<List<poljeMatrice>>();
        brojkaHrane = 0;
        StopCoroutine("PozoviMove");
        naSamrti = false;
        bojeRepova = new List<int>();
        pravaBrzina = 0.11f;
        pojeoUPrethodnomKoraku = false;
        smerKretanja = SmerKretanja.Desno;
        prethodniSmerKretanja = SmerKretanja.Desno;
        prethodnoStanjeSmera = SmerKretanja.Desno;
        vremeCekanja = 0.15f;
        poceoIgru = false;
        trenutnaBoja = 0;
        pozicijaHraneX = 0;
        pozicijaHraneY = 0;
        brojPojedenih = 0;
        brojSvihPojedenih = 0;
        brzinaZmije = 0.11f;
        trenutnaDuzina = 6;
        krajIgre = false;
        didExit = false;
        isExitOpen = false;
        brojKoina = 0;
        trenutanScore = 0;
        trenutanbrojCoina.text = brojKoina.ToString();
        OsveziScore();
        drzacTable.transform.localPosition = Vector3.zero;
        InicijalizujMatricu();
        NapraviPolja(sirinaMatrice, visinaMatrice);
        PostaviObicnuHranu();
        OsveziSliku();
        zabraniMove = false;
        snakeHelper.exitHolder.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite = snakeHelper.redExit;
        if(!snakeHelper.firstNumber.activeSelf)
        {
            snakeHelper.firstNumber.SetActive(true);
            snakeHelper.secondNumber.transform.localPosition = new Vector3(0.149f, 0f, 0f);
        }
        snakeHelper.firstNumber.GetComponent<SpriteRenderer>().sprite = snakeHelper.secondNumberOfApples[2];

        snakeHelper.secondNumber.GetComponent<SpriteRenderer>().sprite = snakeHelper.secondNumberOfApples[0];

        Move("odbrojavanje");
        background.enabled = true;
        drzacTable.transform.localPosition = new Vector3(-0.58f, -1.38f, 0f);
        drzacTable.transform.localScale = new Vector3(1f, 1f, 1f);
        snakeHelper.SetNumberOfApplesOnTv(15);
    }
      
    /// <summary>
    /// Disables the background collider, vibrates, plays a sound and starts the reset coroutine by
    /// name.
    /// </summary>
    public void Poginuo()
    {
        background.enabled = false;
        GameObject.Find("KomunikacijaZmija").SendMessage("VibrirajGameOver");
        GameObject.Find("ZvuciSveZmija").SendMessage("PustiZvuk", 2);
        StartCoroutine("ResetujIPocniPonovo");
	}

    /// <summary>
    /// Invoked 4 s after a timed special effect. For example, a delay of 0.11 drops to 0.07 for 4 s
    /// and then returns to pravaBrzina.
    /// </summary>
    private void VratiBrzinu()
    {
        brzinaZmije = pravaBrzina;
    }

	/// <summary>
	/// The core step. It reads the target cell, then moves, collides or eats, updates direction
	/// memory and repaints. While play continues it stores a snapshot and schedules the next call
	/// through PozoviMove.
	/// </summary>
	private void Move(string lok)
    {
        // After exiting, the first call keeps the current direction and every later call forces
        // Levo.
        if (didExit)
        {
            if (prviPut)
            {
                prviPut = false;
            }
            else
            {
                smerKretanja = SmerKretanja.Levo;
            }
        }
        if (!zabraniMove)
        {
            StopCoroutine("PozoviMove");
            bool pojeo = false;
            int x = pozicijaGlaveX;
            int y = pozicijaGlaveY;
            int status = ProveriSledecePolje(pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
            // The head may enter an empty cell or the tail-end cell (11–19), which this step
            // vacates, except on the step right after eating.
            if (status == 0 || (status > 10 && status < 20 && !pojeoUPrethodnomKoraku))
            {
                naSamrti = false;
                poljeMatrice temp;
                temp.x = x;
                temp.y = y;
                // The old head cell becomes the first tail entry.
                tail.Insert(0, temp);
                brojkaHrane--;
                // Trimming happens only once pending growth is used up; while it lasts, the tail
                // keeps its end and gains a colored segment.
                if (brojkaHrane < 0)
                {
                    PomeriRep();
                }
                else
                {
                    bojeRepova.Insert(0, trenutnaBoja);
                }
                // Order matters. PodesiSledecePolje reads and then updates the head position.
                // PodesiPoljeIzaGlave needs the saved old cell and both directions before
                // prethodniSmerKretanja is updated below.
                PodesiSledecePolje(pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
                PodesiPoljeIzaGlave(x, y);
                // Each plain step costs an active special food one step; at 0 it is removed.
                if (specijalkaAktivna)
                {
                    brojKorakaSpecijalka--;
                    PostaviBrojZaSpecijalku(brojKorakaSpecijalka);
                    if (brojKorakaSpecijalka == 0)
                    {
                        UgasiSpecijalku();
                    }
                }
            }
            else if (status < 71)
            {
                if (naSamrti)
                {
                    krajIgre = true;

                    Poginuo();
                }
                else
                {
                    // The head does not move and prethodniSmerKretanja is kept, so the player can
                    // still turn during the 0.3 s grace delay.
                    naSamrti = true;
                    List<poljeMatrice> tempLista = new List<poljeMatrice>();
                    for (int i = 0; i < tail.Count; i++)
                    {
                        tempLista.Insert(0, tail.ElementAt(tail.Count - 1 - i));
                    }
                    sviRepovi.Insert(0, tempLista);
                }
            }
            else if (status < 90)
            {
                // Food codes 71–89. The head moves in but the tail is not trimmed, so the snake
                // grows by one.
                naSamrti = false;
                trenutnaDuzina++;
                PodesiSledecePolje(pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
                brojSvihPojedenih++;
                // Special food is worth 2 coins and 15 points. 72 speeds up for 4 s and 73 slows
                // down for 4 s. 74 adds three growth steps and 76 trims three segments. 75 picks
                // one of those effects with Random.Range(72, 76), whose upper bound is exclusive.
                if (status != 71)
                {
                    brojKoina += 2;
                    trenutanbrojCoina.text = brojKoina.ToString();
                    trenutanScore += 15;
                    if (status == 72)
                    {
                        brzinaZmije -= 0.04f;
                        Invoke("VratiBrzinu", 4f);
                    }
                    else if (status == 73)
                    {
                        brzinaZmije += 0.04f;
                        Invoke("VratiBrzinu", 4f);
                    }
                    else if (status == 74)
                    {
                        brojkaHrane = 3;
                    }
                    else if (status == 75)
                    {
                        int specijalnost = Random.Range(72, 76);

                        if (specijalnost==72)
                        {
                            brzinaZmije -= 0.04f;
                            Invoke("VratiBrzinu", 4f);
                        }
                        else if (specijalnost == 73)
                        {
                            brzinaZmije += 0.04f;
                            Invoke("VratiBrzinu", 4f);
                        }
                        else if (specijalnost == 74)
                        {
                            brojkaHrane = 3;
                        }
                        else if (specijalnost == 75)
                        {
                            PomeriRep();
                            PomeriRep();
                            PomeriRep();
                            trenutnaDuzina -= 3;
                        }
                    }
                    else if(status==76)//IF STATUS = 3x SHORTER
                    {
                        PomeriRep();
                        PomeriRep();
                        PomeriRep();
                        trenutnaDuzina -= 3;
                    }

                    // Any eaten special clears its state and label through UgasiSpecijalku.
                    specijalkaAktivna = false;
                    brojKorakaSpecijalka = 0;
                    UgasiSpecijalku();
                    GameObject.Find("ZvuciSveZmija").SendMessage("PustiZvuk", 4);
                }
                else
                {
                    // Ordinary food adds one coin and shows 15 minus the coins on the TV. When the
                    // coins reach 15 or more, the game ends: input is blocked, the exit sequence
                    // starts and onFinish fires.
                    brojKoina += 1;
                    trenutanbrojCoina.text = brojKoina.ToString();
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
                    if (brojKoina < 15)
                    {
                        snakeHelper.SetNumberOfApplesOnTv(15 - brojKoina);
                        onAppleCollect.Invoke();
                    }
                    else
                    {
                        snakeHelper.SetNumberOfApplesOnTv(0);
                        snakeHelper.EndGame();
                        didExit = true;
                        zabraniMove = true;
                        onFinish.Invoke();
                    }

                    trenutanScore += 5;
                    GameObject.Find("ZvuciSveZmija").SendMessage("PustiZvuk", 5);
                }
                OsveziScore();
                // The body piece and the new tail entry are added without PomeriRep. The segment
                // takes trenutnaBoja before new food rerolls it, so it carries the eaten food's
                // color.
                PodesiPoljeIzaGlave(x, y);
                poljeMatrice temp;
                temp.x = x;
                temp.y = y;
                tail.Insert(0, temp);
                bojeRepova.Insert(0, trenutnaBoja);
                List<poljeMatrice> tempLista = new List<poljeMatrice>();
                for (int i = 0; i < tail.Count; i++)
                {
                    tempLista.Insert(0, tail.ElementAt(tail.Count - 1 - i));
                }
                sviRepovi.Insert(0, tempLista);
                pojeo = true;
                if (status == 71)
                {
                    brojPojedenih++;
                    // At 20 ordinary foods eaten, the hint steps are marked done and the hint
                    // button is enabled, once per reset cycle.
                    if (!once && brojPojedenih >= 20)
                    {
                        HintWithAssets.instance.SetPlayToastMsg(false);
                        mgc.DeactivateListenerOnClose(7);
                        HintWithAssets.instance.SetStepDone(0);
                        HintWithAssets.instance.SetStepDone(1);
                        HintWithAssets.instance.SetStepDone(2);
                        HintWithAssets.instance.SetStepDone(3);
                        LevelController.instance.useHintBtn.interactable = true;
                        once = true;
                    }
                    // New ordinary food is placed only while fewer than 15 have been eaten; both
                    // branches place it.
                    if (brojPojedenih < 15)
                    {
                        if ((brojPojedenih % 5) == 0 && brojPojedenih < 300)
                        {
                            PostaviObicnuHranu();
                        }
                        else
                        {
                            PostaviObicnuHranu();
                        }
                    }
                }
            }
            // A blocked step leaves the direction memory unchanged, so the reversal check still
            // compares against the last real move.
            if (!naSamrti)
            {
                prethodniSmerKretanja = smerKretanja;
            }
            pojeoUPrethodnomKoraku = pojeo;
            OsveziSliku();

            // The snapshot is a deep copy of the matrix, so later steps do not alter it. The
            // oldest entry is dropped past 20.
            if (!krajIgre)
            {
                // Postavljanje istorije
                int[][] temp = new int[sirinaMatrice][];
                for (int i = 0; i < sirinaMatrice; i++)
                {
                    temp[i] = new int[visinaMatrice];
                }
                for (int i = 0; i < sirinaMatrice; i++)
                {
                    for (int j = 0; j < visinaMatrice; j++)
                    {
                        temp[i][j] = matricaPolja[i][j];
                    }
                }
                matriceStanja.Insert(0, temp);
                if (matriceStanja.Count > 20)
                {
                    matriceStanja.RemoveAt(matriceStanja.Count - 1);
                }
                // Delay choice: 0.3 s during grace, the base delay plus 0.06 s after a player
                // turn, otherwise the base delay. For example, 0.11 becomes 0.17 after a turn.
                if (naSamrti)
                {
                    StartCoroutine("PozoviMove", 0.3f);
                }
                else if (prethodnoKliknuo)
                {
                    StartCoroutine("PozoviMove", brzinaZmije + 0.06f);
                }
                else
                {
                    StartCoroutine("PozoviMove", brzinaZmije);
                }
                prethodnoKliknuo = false;
            }
        }

        // Clears the bottom row on every call once the exit is taken and schedules the board to
        // close.
        if (didExit)
        {
            for (int i = 0; i < sirinaMatrice; i++)
            {
                matricaPolja[i][0] = 0;
            }
            StartCoroutine("CloseBoardWithDelay");
            OsveziSliku();
        }
    }

    /// <summary>
    /// Hides the game 3.75 s after the exit step.
    /// </summary>
    IEnumerator CloseBoardWithDelay()
    {
        yield return new WaitForSeconds(3.75f);
        snakeHelper.HideSnakeGame();
    }

    public void VratiZmiju()
    {
        StartCoroutine("VracanjeZmije");
    }

    /// <summary>
    /// Steps from the newest snapshot to the oldest, 0.05 s apart. Each snapshot array becomes
    /// matricaPolja directly rather than a copy. sviRepovi must have at least as many entries as
    /// matriceStanja. With 20 snapshots, the replay takes about one second.
    /// </summary>
    private IEnumerator VracanjeZmije()
    {
        for (int i = 0; i < matriceStanja.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            matricaPolja = matriceStanja.ElementAt(i);
            tail.RemoveRange(0, tail.Count);
            List<poljeMatrice> tempLista = new List<poljeMatrice>();
            tempLista = sviRepovi.ElementAt(i);
            for (int j = 0; j < tempLista.Count; j++)
            {
                tail.Insert(0, tempLista.ElementAt(tempLista.Count - 1 - j));
            }

            OsveziSliku();
        }

        // After the replay, places ordinary food if the restored board has none.
        bool imaHrana = false;
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                if (matricaPolja[i][j] == 71)
                {
                    imaHrana = true;
                }
            }
        }
        if (!imaHrana)
        {
            PostaviObicnuHranu();
        }
        yield return new WaitForSeconds(0.3f);
        Ozivi();
    }

    /// <summary>
    /// Finds the head by scanning for codes 1–5 or 61–65 and takes its direction from the code; if
    /// several match, the last in scan order wins. It restores the tail from the oldest snapshot,
    /// then clears both histories, so another replay has nothing until new steps are recorded.
    /// </summary>
    private void Ozivi()
    {
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                if (matricaPolja[i][j] > 0 && matricaPolja[i][j] < 6)
                {
                    pozicijaGlaveX = i;
                    pozicijaGlaveY = j;
                    if (matricaPolja[i][j] == 1)
                    {
                        smerKretanja = SmerKretanja.Desno;
                    }
                    else if (matricaPolja[i][j] == 2)
                    {
                        smerKretanja = SmerKretanja.Levo;
                    }
                    else if (matricaPolja[i][j] == 3)
                    {
                        smerKretanja = SmerKretanja.Gore;
                    }
                    else if (matricaPolja[i][j] == 4)
                    {
                        smerKretanja = SmerKretanja.Dole;
                    }
                }
                else if (matricaPolja[i][j] > 60 && matricaPolja[i][j] < 66)
                {
                    pozicijaGlaveX = i;
                    pozicijaGlaveY = j;
                    if (matricaPolja[i][j] == 61)
                    {
                        smerKretanja = SmerKretanja.Desno;
                    }
                    else if (matricaPolja[i][j] == 62)
                    {
                        smerKretanja = SmerKretanja.Levo;
                    }
                    else if (matricaPolja[i][j] == 63)
                    {
                        smerKretanja = SmerKretanja.Gore;
                    }
                    else if (matricaPolja[i][j] == 64)
                    {
                        smerKretanja = SmerKretanja.Dole;
                    }
                }
            }
        }
        prethodniSmerKretanja = smerKretanja;
        tail.RemoveRange(0, tail.Count);
        List<poljeMatrice> tempLista = new List<poljeMatrice>();
        tempLista = sviRepovi.ElementAt(matriceStanja.Count - 1);
        for (int j = 0; j < tempLista.Count; j++)
        {
            tail.Insert(0, tempLista.ElementAt(tempLista.Count - 1 - j));
        }
        sviRepovi.RemoveRange(0, sviRepovi.Count);
        matriceStanja.RemoveRange(0, matriceStanja.Count);
        krajIgre = false;
        naSamrti = false;
        pojeoUPrethodnomKoraku = false;
        // Filling the copy with -1 makes every stored code differ from it on the next repaint.
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                prethodnamatricaPolja[i][j] = -1;
            }
        }
        // Any special food is removed and a countdown starts only if none is already waiting.
        UgasiSpecijalku();
        if (mozeOdbrojavanje)
        {
            StartCoroutine(Odbrojavanje());
        }
    }

    /// <summary>
    /// Resets the visited flags and walks the body from the head, prepending found cells to tail.
    /// The existing entries in tail are kept.
    /// </summary>
    private void NadjiRep()
    {
        nasaoRep = false;
        for (int i = 0; i < sirinaMatrice; i++)
        {
            for (int j = 0; j < visinaMatrice; j++)
            {
                obidjeniMatrica[i][j] = false;
            }
        }
        PronadjiJedanDeo(pozicijaGlaveX, pozicijaGlaveY);
    }

    /// <summary>
    /// The callers pass the neighbor's coordinates, with smer 1 right, 2 left, 3 up and 4 down. It
    /// returns false only for the listed coordinate and direction pairs.
    /// </summary>
    private bool ProveriDaLiPostojiPolje(int x, int y, int smer)
    {
        if (x == 0 && smer == 2)
        {
            return false;
        }
        else if (x == (sirinaMatrice - 1) && smer == 1)
        {
            return false;
        }
        else if (y == 0 && smer == 4)
        {
            return false;
        }
        else if (y == (visinaMatrice - 1) && smer == 3)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Depth-first walk from a cell. Body codes 21–59 are prepended to tail and visited
    /// recursively. Tail-end codes 11–19 are prepended without recursion. Any other neighbor is
    /// marked visited. Cells already visited are skipped, and the method returns false whatever it
    /// finds.
    /// </summary>
    private bool PronadjiJedanDeo(int x, int y)
    {

        if (!obidjeniMatrica[x][y])
        {
            obidjeniMatrica[x][y] = true;
            //Proveri desno;
            if (ProveriDaLiPostojiPolje(x + 1, y, 1))
            {
                if (matricaPolja[x + 1][y] > 10 && matricaPolja[x + 1][y] < 20)
                {
                    nasaoRep = true;
                    poljeMatrice temp;
                    temp.x = x + 1;
                    temp.y = y;
                    tail.Insert(0, temp);
                }
                else if (matricaPolja[x + 1][y] > 20 && matricaPolja[x + 1][y] < 60)
                {
                    poljeMatrice temp;
                    temp.x = x + 1;
                    temp.y = y;
                    tail.Insert(0, temp);
                    PronadjiJedanDeo(x + 1, y);
                }
                else
                {
                    obidjeniMatrica[x + 1][y] = true;
                }
            }
            if (ProveriDaLiPostojiPolje(x - 1, y, 2))
            {
                if (matricaPolja[x - 1][y] > 10 && matricaPolja[x - 1][y] < 20)
                {
                    poljeMatrice temp;
                    temp.x = x - 1;
                    temp.y = y;
                    tail.Insert(0, temp);
                }
                else if (matricaPolja[x - 1][y] > 20 && matricaPolja[x - 1][y] < 60)
                {
                    poljeMatrice temp;
                    temp.x = x - 1;
                    temp.y = y;
                    tail.Insert(0, temp);
                    PronadjiJedanDeo(x - 1, y);
                }
                else
                {
                    obidjeniMatrica[x - 1][y] = true;
                }
            }
            if (ProveriDaLiPostojiPolje(x, y + 1, 3))
            {
                if (matricaPolja[x][y + 1] > 10 && matricaPolja[x][y + 1] < 20)
                {
                    poljeMatrice temp;
                    temp.x = x;
                    temp.y = y + 1;
                    tail.Insert(0, temp);
                }
                else if (matricaPolja[x][y + 1] > 20 && matricaPolja[x][y + 1] < 60)
                {
                    poljeMatrice temp;
                    temp.x = x;
                    temp.y = y + 1;
                    tail.Insert(0, temp);
                    PronadjiJedanDeo(x, y + 1);
                }
                else
                {
                    obidjeniMatrica[x][y + 1] = true;
                }
            }
            if (ProveriDaLiPostojiPolje(x, y - 1, 4))
            {
                if (matricaPolja[x][y - 1] > 10 && matricaPolja[x][y - 1] < 20)
                {
                    poljeMatrice temp;
                    temp.x = x;
                    temp.y = y - 1;
                    tail.Insert(0, temp);
                }
                else if (matricaPolja[x][y - 1] > 20 && matricaPolja[x][y - 1] < 60)
                {
                    poljeMatrice temp;
                    temp.x = x;
                    temp.y = y - 1;
                    tail.Insert(0, temp);
                    PronadjiJedanDeo(x, y - 1);
                }
                else
                {
                    obidjeniMatrica[x][y - 1] = true;
                }
            }
        }
        return false;
    }
}

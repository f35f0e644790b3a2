using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game controller: receives the messages of Ball, Tiro and MenuScript, judges each shot by
/// the help guide's rules (pages 62 to 66), keeps the scoreboard, hands the cue back and ends
/// the game, writing it into the top five.
/// </summary>
public class GameControl : MonoBehaviour {

	public GameObject[] balls;
	public GameObject stecca;
	public GameObject StatoP;
	public Text penaltyText, pocketedText, cueBallsText, targetText, stateText, scoreText;
	/// <summary>The x of the centre string; baulk lies on its high-x side.</summary>
	public float centerString;

	GameObject[] perNumero = new GameObject[16];
	Vector3[] partenza = new Vector3[16];
	Vector3[] allaSpaccata = new Vector3[16];
	bool[] inBuca = new bool[16];
	int palle, punteggio, punti, tiri, riusciti, rack, vinte, penalita, serie, imbucate;
	// 0 the table is open, 1 red (01-07), 2 yellow (09-15).
	int gruppo;
	bool libero, nera, spaccata, inCorso, fermi;
	int primo;
	bool sponda;
	List<int> buche = new List<int>();
	string stato = "";

	void Start(){
		foreach (GameObject b in balls) {
			int n = Numero(b);
			perNumero[n] = b;
			partenza[n] = b.transform.position;
		}
	}

	void Update(){
		// EndShot comes once for each ball that stops or falls, so the shot is judged only once
		// every ball sleeps, and a frame after the last EndShot, when its PallaInBuca is in.
		if (!fermi)
			return;
		foreach (GameObject b in balls) {
			if (!b.GetComponent<Rigidbody>().IsSleeping())
				return;
		}
		fermi = false;
		inCorso = false;
		Giudica();
		Tabellone();
	}

	static int Numero(GameObject b){
		return int.Parse(b.GetComponent<MeshRenderer>().material.name.Substring(0, 2));
	}

	static int Gruppo(int n){
		return (n == 0 || n == 8) ? 0 : (n < 8) ? 1 : 2;
	}

	int Abbattute(int g){
		int k = 0;
		for (int n = 1; n < 16; n++) {
			if (inBuca[n] && Gruppo(n) == g)
				k++;
		}
		return k;
	}

	/// <summary>An 'on' ball: the black only once the group is down; on an open table or a free shot any other ball.</summary>
	bool InGioco(int n){
		if (n < 1 || n > 15)
			return false;
		if (n == 8)
			return nera;
		return libero || gruppo == 0 || Gruppo(n) == gruppo;
	}

	void Welcome(int n){
		palle = n;
		punteggio = punti = tiri = riusciti = rack = vinte = penalita = serie = 0;
		libero = inCorso = fermi = false;
		NuovaRack();
		stecca.SendMessage("NewAbilitaStecca", 1);
		Tabellone();
	}

	void NuovaRack(){
		for (int n = 0; n < 16; n++) {
			Ricolloca(n);
			inBuca[n] = false;
		}
		gruppo = 0;
		imbucate = 0;
		rack++;
		stato = "break";
	}

	void Ricolloca(int n){
		perNumero[n].transform.position = partenza[n];
		Rigidbody body = perNumero[n].GetComponent<Rigidbody>();
		body.Sleep();
		body.useGravity = true;
	}

	void Shot(bool brk){
		tiri++;
		primo = 0;
		sponda = false;
		buche.Clear();
		spaccata = brk;
		nera = gruppo != 0 && Abbattute(gruppo) == 7;
		inCorso = true;
		fermi = false;
		if (brk) {
			for (int n = 0; n < 16; n++)
				allaSpaccata[n] = perNumero[n].transform.position;
		}
	}

	void Collisione(int n){
		// The ball that is hit answers 0 at the same moment, so the first number other than 0 is
		// the ball that the cue ball touched first.
		if (inCorso && primo == 0 && n != 0)
			primo = n;
	}

	void Sponda(bool s){
		// Only a cushion after the first contact counts.
		if (inCorso && primo != 0)
			sponda = true;
	}

	void PallaInBuca(int n){
		if (inCorso)
			buche.Add(n);
	}

	void EndShot(bool s){
		if (inCorso)
			fermi = true;
	}

	void MsgMenu(bool aperto){
		Time.timeScale = aperto ? 0f : 1f;
	}

	void MsgNet(bool s){
		stato = "no network";
		Tabellone();
	}

	void Giudica(){
		bool biancaPersa = buche.Contains(0);
		bool nera8 = buche.Contains(8);
		if (spaccata && nera8) {
			// The black on the break: the break is played again and nothing else counts.
			NuovaRack();
			stato = "break again";
			stecca.SendMessage("NewAbilitaStecca", 1);
			return;
		}
		List<int> oggetto = buche.FindAll(n => n != 0);
		int n_on = oggetto.FindAll(InGioco).Count;
		int fallo = 0;
		bool legale;
		if (spaccata) {
			int passate = 0;
			for (int n = 1; n < 16; n++) {
				if (!buche.Contains(n) && allaSpaccata[n].x < centerString && perNumero[n].transform.position.x > centerString)
					passate++;
			}
			if (oggetto.Count == 0 && passate < 2)
				fallo = 1;
			legale = fallo == 0;
		}
		else {
			if (primo == 0)
				fallo = 1;
			else if (!InGioco(primo) && !libero)
				fallo = 1;
			if (oggetto.Count == 0 && !sponda)
				fallo = 1;
			if (gruppo != 0 && !libero && oggetto.Count > 0 && oggetto.TrueForAll(n => Gruppo(n) == 3 - gruppo))
				fallo = 2;
			legale = fallo == 0 && InGioco(primo) && (n_on > 0 || sponda);
		}
		foreach (int n in oggetto)
			inBuca[n] = true;

		libero = false;
		if (legale && n_on > 0) {
			punteggio += n_on * n_on * 100;
			punti += n_on;
			imbucate += n_on;
			riusciti++;
			// Every 3 consecutive points give a free shot next.
			libero = (serie + n_on) / 3 > serie / 3;
			serie += n_on;
			if (gruppo == 0 && !spaccata) {
				int g = Gruppo(oggetto[0]);
				if (oggetto.TrueForAll(n => Gruppo(n) == g))
					gruppo = g;
			}
		}
		else {
			serie = 0;
		}

		penalita += fallo;
		bool persa = biancaPersa || penalita > 3;
		if (persa) {
			palle--;
			penalita = 0;
		}
		stato = persa ? "cue ball lost" : (fallo > 0) ? "foul" : libero ? "free shot" : (gruppo == 0) ? "open table" : "play";
		if (nera8) {
			bool vinta = legale && nera;
			if (vinta) {
				punteggio += 1000;
				vinte++;
				if (vinte % 3 == 0)
					palle++;
			}
			NuovaRack();
			stato = vinta ? "rack won" : "rack lost";
		}
		if (palle <= 0) {
			FineGioco();
			return;
		}
		if (nera8) {
			stecca.SendMessage("NewAbilitaStecca", 1);
		}
		else if (persa) {
			Ricolloca(0);
			stecca.SendMessage("NewAbilitaStecca", 2);
		}
		else {
			stecca.SendMessage("NewAbilitaStecca", 0);
		}
	}

	/// <summary>The game enters the top five kept in PlayerPrefs, highest score first.</summary>
	void FineGioco(){
		stato = "game over";
		StatoP.SetActive(false);
		int p = 1;
		while (p <= 5 && PlayerPrefs.GetInt("Score" + p, 0) >= punteggio)
			p++;
		if (p <= 5) {
			string[] chiavi = { "Score", "GameP", "Point", "Accy" };
			for (int i = 5; i > p; i--) {
				foreach (string c in chiavi)
					PlayerPrefs.SetInt(c + i, PlayerPrefs.GetInt(c + (i - 1), 0));
			}
			PlayerPrefs.SetInt("Score" + p, punteggio);
			PlayerPrefs.SetInt("GameP" + p, rack);
			PlayerPrefs.SetInt("Point" + p, punti);
			PlayerPrefs.SetInt("Accy" + p, (tiri > 0) ? riusciti * 100 / tiri : 0);
		}
		PlayerPrefs.Save();
	}

	void Tabellone(){
		penaltyText.text = string.Empty + penalita;
		pocketedText.text = string.Empty + imbucate;
		cueBallsText.text = string.Empty + palle;
		targetText.text = (gruppo == 0) ? "open" : (Abbattute(gruppo) == 7) ? "black" : (gruppo == 1) ? "red" : "yellow";
		stateText.text = stato;
		scoreText.text = string.Empty + punteggio;
	}
}

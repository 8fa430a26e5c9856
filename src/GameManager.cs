/*
 * Persistent holder for shared car assets and a nickname list. Awake keeps the first instance
 * across scene loads and destroys any later copy, and Home reads carSprites by the saved car
 * index. Start fills nickNameStrs, so the list is empty until the first frame after Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public List<GameObject> carWeaponFabs;
	public List<Sprite> carSprites;
	public string[] nickNameStrs;


	// Use this for initialization
	void Awake () {
		// The first GameManager becomes instance; a copy loaded with a later scene destroys its
		// own GameObject, so the static reference keeps pointing at the original.
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);    
		}
		DontDestroyOnLoad(gameObject);

		init();
	}

    private void Start() {
        // The list is split on commas with no trimming, so entries keep any inner spaces and a
        // name cannot contain a comma.
        string str = "aaa,3342,cooldown,Dackso,pony,skyguide,daddy,Doom,devilme,bighoom2,.-8999,$vor$,turbo01700,revanwolf,storm NYC,my dudes,PLANTALEO,raluca,nrelkqo,mengoris,lemon.drop,suck_face,Rocket R.zed,Civilwiz,al.di,franchen,sERYs,gd storm,zxgg,Axibaba,920302,kfakxcj,bigcock,Killer,@uzi,555000111rain,caitypie,nova.devl,BoneCollecter,Godie,Evisu,rayray,redfire,chickenUGENT,MRspy,Dashingpig13,dawudossssss,Jan.be,CNMH,NMLGB,Ken68,harborHawk,ZOOM99,kofjoq213hj,*$*$*,@@@-,oo_,megasl,MFER,YBN VOUT,Ballo,Ninjia,Olga,fuuuuuuuc,.txt,AE86,GTRRRR,Drifter,Zhudele,Lilypp,GDC,Speedy8,MaxGear,Dad,Kobe24,babe965],justkill,DAckso,72181,_lastwish,Kongcheng,a,aaa,aswf,Otakus,Plump,TENNIS1927,Blaik,FOXTROT,13L4CK,shakenbake,Kraljevi,EkipXD,rule,XxxX,Tiby,zombie,EvArKo,Boosted,Shalada,KanseiDorifto#1,ivan636,F0xx553,freestlyle,IronHide,Ltaken,Sutasiko,Takakumi,Y420,ESP@,StaiDietro!,scalp,PuzzettaMc,MADMAX,UKRacer,puddu1899,Drake,Drek450r,Alucard851,DogEgg,Chakram,Picouze,Vise,Curaro,Fax,#27Marce,Goooooo,BOMMI1980,A3,Sheinex,creeper,Never,shin,Jeff,moka,Lagge,ZEUS,Kurve,bojack,DON,Dunestormer,DPS,Xero,Fear,Ronny,Bulldozer,H2O,BOOM!,Dr.Suki,FOrd,CPC464,.l..,Vani,Kale,Vinsmoke,Rubslowly,teiden,Stone,Vas94,Mrwolf,C.k.Bolt,z.xi,Korwin,Mrfray7,KURWA,M93HRT,pista,Chaos,KrisNMSL,Matac,UFO,Bigjoe,Rex,Cacu,Mustang,Sciglio,Smashme,Gallo150,Davood,ferro,Bobarzed,kirja.K,Bloody,Tire,juna#21,YelloW46,Soldatior,ivanMT,Bush911,yUo,SCOOBY,Cawe79,0_0,@_@,SN42,INO,Dajiba,nightrider,shadow,Ti,CC";
        nickNameStrs = str.Split(',');
    }

    // Use this for initialization
    void init () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public static GameManager instance = null;
    
    public enum CarType {
        CollisionType,
        BulletType
    }
}

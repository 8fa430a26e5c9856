/*
 * Player-controlled car built on CarModel. Start loads the chosen car, weapon and nickname from
 * saved prefs. Joystick callbacks set the target heading and the stop/go state, and the two shoot
 * methods fire tweened bullets along the current heading. Deaths are reported up to MainBoard and
 * GameScene. GoOn restores full stats after a revive, and boost has an 8 s cooldown shown by
 * boostImg.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Role : CarModel
{
    
    public UnityEngine.ParticleSystem collisionPs;
    public Image boostImg;
    public bool isCanBoost = true;
   
	/// <summary>
	/// True while no finger is on the joystick; afterCollision halts the car only in that state.
	/// </summary>
	private bool isTouchUp=true;
	
    protected override void Start()
    {
       

        base.Start();
		
        setCarTypeIndex(PrefsManager.getCurrentCarIndex());
        initCarParas();
        setCarWeaponType(PrefsManager.getCurrentWeaponIndex());
        D.d("weaponindex---="+ PrefsManager.getCurrentWeaponIndex());
        setNickNameText(PrefsManager.getYourNickName());
       
        // Weapon ignores triggers from objects tagged like the weapon's own car.
        setSameTag("role");
    }

    private void initCarParas()
    {
        lifeSliderObj.GetComponent<LifeSlider>().setProgress(1);
        // Player stats are scaled up from the level tables: 1.25× speed and 1.5× life.
        setSpeed(1.25f* PrefsManager.getSpeedValue(PrefsManager.getSpeedLevel(carTypeIndex)));
        lifeCapacity = 1.5f*PrefsManager.getLifeValue(PrefsManager.getLifeLevel(carTypeIndex));
        lifeValue = lifeCapacity;

        // The bar width is 8 units per life point, e.g. a capacity of 15 gives a width of 120.
        lifeSliderObj.GetComponent<LifeSlider>().setLifeSliderLength(lifeValue * 8);

        damageValue = PrefsManager.getDamageValue(PrefsManager.getCurrentWeaponIndex());

        collisionBackValue = PrefsManager.getWeightValue(PrefsManager.getWeightLevel(carTypeIndex));
    }
    protected override void Update()
    {
        base.Update();
        

    }
    public override void inTheWall()
    {

    }


    public override void shoot()
    {
        // rot is in degrees; dividing by Rad2Deg converts it to radians for Cos and Sin.
        float cos = Mathf.Cos(rot / Mathf.Rad2Deg);
        float sin = Mathf.Sin(rot / Mathf.Rad2Deg);
        Vector3 shootv = new Vector3(cos * 4, sin * 4, 0);
        // Spawns a fifth of the way along the 4-unit shot vector, 0.8 units ahead of the car,
        // under the car's parent.
        GameObject bulletObj=Instantiate(bulletFab, transform.localPosition + shootv / 5, Quaternion.identity, transform.parent.transform);
        // Rotating by rot − 90 turns the sprite's up axis onto the travel direction.
        bulletObj.transform.rotation = Quaternion.AngleAxis(rot-90, new Vector3(0, 0, 1));
        bulletObj.GetComponent<Bullet>().carObj = gameObject;
       
        Vector3 endV3 = bulletObj.transform.localPosition + shootv;
        // Travels 4 units in 0.3 s at constant speed, then the bullet removes itself.
        bulletObj.transform.DOMove(endV3, 0.3f).SetEase(Ease.Linear).onComplete = () =>
         {
             bulletObj.GetComponent<Bullet>().disappear();
         };
        

    }
    public override void shoot1()
    {

        float cos = Mathf.Cos(rot / Mathf.Rad2Deg);
        float sin = Mathf.Sin(rot / Mathf.Rad2Deg);
        // Second shot type: a 5-unit vector, spawning 1 unit ahead, flying for 0.5 s with
        // bullet1Sprite.
        Vector3 shootv = new Vector3(cos * 5, sin * 5, 0);
        GameObject bulletObj = Instantiate(bulletFab, transform.localPosition + shootv / 5, Quaternion.identity, transform.parent.transform);
        bulletObj.transform.rotation = Quaternion.AngleAxis(rot - 90, new Vector3(0, 0, 1));
        bulletObj.GetComponent<Bullet>().carObj = gameObject;
        bulletObj.GetComponent<SpriteRenderer>().sprite = bullet1Sprite;
        Vector3 endV3 = bulletObj.transform.localPosition + shootv;
        bulletObj.transform.DOMove(endV3, 0.5f).SetEase(Ease.Linear).onComplete = () =>
        {
            bulletObj.GetComponent<Bullet>().disappear();
        };

    }
    

    public void OnMove(Vector2 v2)
    {
        // Atan2 returns −180 to 180, and this wraps it into 0 to 360; e.g. (0, −1) gives −90,
        // which becomes 270.
        rotD = Mathf.Rad2Deg * Mathf.Atan2(v2.y, v2.x);
        if (rotD < 0)
        {
            rotD += 360;
        }
        
    }
   

    public void OnMoveStart()
    {
		// Input is ignored while the car is inactive after death.
		if (!gameObject.activeSelf)
		{
			return ;
		}
		setStop(false);
        isTouchUp = false;
    }
    public void OnMoveEnd()
    {
		if (!gameObject.activeSelf)
		{
			return ;
		}
		setStop(true);
        isTouchUp = true;

        
    }

    public override void showDamageEffect()
    {
        ParticleSystem dp = Instantiate(collisionPs, transform.localPosition, Quaternion.identity);
        dp.Play();
    }

    public override void whenCollision()
    {
	
			

    }

    public override void afterCollision()
    {
        // A held joystick keeps the car moving after a bump; only a released one stops it.
        if (isTouchUp)
        {
			setStop(true);
		}
       
        SoundManager.instance.PlayBump();
        
    }

    public override void collisionWall()
    {



    }


    public override void onDead()
    {
        // MainBoard passes this on to GameScene.gameOver as a loss.
        transform.parent.GetComponent<MainBoard>().onRoleDead();
    }

    public override void addHitDeadPlayerNum(int n)
    {
        killNum += n;
        D.d("-------------------role=="+ killNum);
        transform.parent.GetComponent<MainBoard>().gameScene.updateKillNumText(killNum);
    }
    public void GoOn()
    {
        lifeSliderObj.SetActive(true);
        // Restores full life and stats as in Start, after showing the slider again.
        initCarParas();
    }

    public override void boost()
    {
        if (!isCanBoost)
        {
            return;
        }
        base.boost();
        boostImg.fillAmount = 1;
        isCanBoost = false;
        // The fill drains from 1 to 0 over 8 s, then boosting is re-enabled; base.boost runs only
        // when boosting is allowed.
        boostImg.DOFillAmount(0, 8).onComplete = () =>
        {
            isCanBoost = true;
        };
        SoundManager.instance.PlayButton();
    }
    

}

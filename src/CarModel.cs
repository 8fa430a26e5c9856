/*
 * Base for every car. Each frame it eases the heading rot toward the target heading rotD, moves
 * along it, and keeps the life slider above the car. Trigger handlers push cars back from cars and
 * walls with a DOTween move and apply diamond pickups. The life methods report death so deaded can
 * hide the car and notify the parent MainBoard. Subclasses supply collision, death, kill-credit
 * and shooting behaviour, and setCarWeaponType schedules shoot or shoot1 by name. lifeSliderObj
 * must be assigned before Update or any life change runs.
 */
using DG.Tweening;
using UnityEngine;

public abstract class CarModel : MonoBehaviour
{
    string name;
    [HideInInspector]
    public int carTypeIndex;
    float speed;
    float boostSpeed;
    float orignalSpeed;
    [HideInInspector]
    public float damageValue;
    [HideInInspector]
    public GameManager.CarType carType;

    [HideInInspector]
    public float rot;
    [HideInInspector]
    public float rotD;
    [HideInInspector]
    public float lifeValue;
    [HideInInspector]
    public float lifeCapacity;
    [HideInInspector]
    public GameObject lifeSliderObj;
    bool isStop;
    [HideInInspector]
    public Vector3 stepV3;
    //武器投射
    public GameObject bulletFab;

    public Sprite bullet1Sprite;

    [HideInInspector]
    public GameObject carWeaponObj;

    //爆炸
    public GameObject psEffectFab;
    [HideInInspector]
    public int carWeaponType;

    public int killNum;

    [HideInInspector]
    public string tagString;

    [HideInInspector]
    public float collisionBackValue;
    protected virtual void Start()
    {
        gameObject.name = "CarBody";

    }

    protected virtual void setName(string name)
    {
        this.name = name;
    }

    public void setNickNameText(string nickName)
    {
        lifeSliderObj.GetComponent<LifeSlider>().setName(nickName);
    }
    public void setCarType(GameManager.CarType type)
    {
        carType = type;

        if (type == GameManager.CarType.BulletType)
        {

        }
        else if (type == GameManager.CarType.CollisionType)
        {
        }
    }
    // Update is called once per frame
    protected virtual void Update()
    {
        if (!isStop)
        {

            // Caps each frame's turn at 12 degrees.
            int turnSpeed = 12;
            float rotP = rotD - rot;

            // Within 1 degree the heading snaps to the target, which ends small back-and-forth
            // corrections.
            if (Mathf.Abs(rotP) < 1)
            {
                rot = rotD;
            }
            else
            {
                // Turns 20% of the remaining gap per frame: a gap of 30 gives 6 degrees, a gap of
                // 100 gives 20, capped to 12.
                float stepRot = (rotP) * 0.2f;

                if (Mathf.Abs(stepRot) > turnSpeed)
                {
                    if (stepRot > 0)
                    {
                        stepRot = turnSpeed;
                    }
                    else
                    {
                        stepRot = -turnSpeed;
                    }
                }

                // Crossing 360 going forward avoids the long way round, e.g. rot 350, rotD 10:
                // rotP -340, step capped to -12, abs gives 362, wrapped to 2.
                if (rotD < 90 && rot > 270)
                {
                    rot += Mathf.Abs(stepRot);
                    if (rot > 360)
                    {

                        rot -= 360;
                    }
                }
                else if (rotD > 270 && rot < 90)
                {
                    // Mirror case: heading near 0 and target near 360 turns backward through 0.
                    rot -= Mathf.Abs(stepRot);
                    if (rot < 0)
                    {
                        rot += 360;
                    }
                }
                else
                {
                    rot += stepRot;
                }
            }
            // Dividing by Rad2Deg converts degrees to radians.
            float k = rot / Mathf.Rad2Deg;
            stepV3 = Vector3.zero;
            stepV3.x = Mathf.Cos(k);
            stepV3.y = Mathf.Sin(k);
            // The factor 60 with deltaTime makes speed a per-frame distance at 60 fps while
            // staying frame-rate independent.
            transform.localPosition += stepV3 * speed * Time.deltaTime * 60;
            // The sprite faces up, so 90 is subtracted to align it with a heading measured from
            // +x.
            transform.rotation = Quaternion.AngleAxis(rot - 90, new Vector3(0, 0, 1));
        }
        // Runs even while stopped, so the slider keeps following pushbacks.
        Vector3 lifeStepv3 = transform.localPosition;
        lifeStepv3.y += 0.8f;
        lifeSliderObj.transform.localPosition = lifeStepv3;
    }
    //消耗生命--return is dead;
    public bool consumeLifeProgress(float value)
    {
        // Positive values heal and negative ones damage. Healing is capped at capacity; the zero
        // floor is applied only here, e.g. life 10 and damage -12 gives -2, clamped to 0,
        // returning true.
        updateLifeProgress(value);

        if (lifeValue <= 0)
        {
            lifeValue = 0;
            return true;
        }
        return false;
    }
    public void updateLifeProgress(float value)
    {
        lifeValue += value;
        if (lifeValue > lifeCapacity)
        {
            lifeValue = lifeCapacity;
        }
        // The slider receives life as a fraction of lifeCapacity.
        lifeSliderObj.GetComponent<LifeSlider>().setProgress(lifeValue / lifeCapacity);
    }


    public void setStop(bool b)
    {
        isStop = b;
    }

    /// <summary>
    /// Set on entering a bound and cleared on leaving any trigger. While set, both pushback
    /// overloads return at once.
    /// </summary>
    bool isInWall;
    public void setCollisonBack()
    {
        if (isInWall)
        {
            return;
        }
        // Halts Update's movement; the tween's onComplete resumes it and calls afterCollision.
        setStop(true);
        transform.DOKill();
        whenCollision();

        // Pushback runs opposite to the car's own heading.
        float xvalue = Mathf.Cos(rot / Mathf.Rad2Deg) * 1.3f / (collisionBackValue * collisionBackValue);
        float yvalue = Mathf.Sin(rot / Mathf.Rad2Deg) * 1.3f / (collisionBackValue * collisionBackValue);
        Vector3 v3 = new Vector3(xvalue, yvalue, 0);
        transform.DOLocalMove(transform.localPosition - v3, 0.5f).SetEase(Ease.OutSine).onComplete = () =>
        {
            setStop(false);
            afterCollision();
        };

        setFocusEffect();
    }

    public void setFocusEffect()
    {
    }

    //墙壁碰撞 rot 是边框角度
    public void setCollisonBack(float _rot)
    {
        if (isInWall)
        {
            return;
        }
        setStop(true);
        whenCollision();
        // Degrees to radians. This overload pushes along the given angle (the striking car's
        // heading), so the struck car is shoved forward, not back.
        _rot /= Mathf.Rad2Deg;

        float xvalue = Mathf.Cos(_rot) * 1.3f / (collisionBackValue * collisionBackValue);
        float yvalue = Mathf.Sin(_rot) * 1.3f / (collisionBackValue * collisionBackValue);
        Vector3 v3 = new Vector3(xvalue, yvalue, 0);

        transform.DOLocalMove(v3 + transform.localPosition, 0.5f).SetEase(Ease.OutSine).onComplete = () =>
        {
            setStop(false);
            afterCollision();
        };
        setFocusEffect();
    }
    //撞击产生的效果动画
    public abstract void showDamageEffect();

    public void setSpeed(float speed)
    {
        this.speed = speed;
        // Boost is 2.5 times the base speed, e.g. 0.1 becomes 0.25. The base is kept for
        // setOrinalSpeed.
        boostSpeed = speed * 2.5f;
        orignalSpeed = speed;
    }

    public abstract void whenCollision();

    public abstract void afterCollision();

    public abstract void collisionWall();

    public abstract void addHitDeadPlayerNum(int n);

    public virtual void boost()
    {
        speed = boostSpeed;
        // Invoked by method name after 2 seconds; deaded's CancelInvoke drops a pending reset.
        Invoke("setOrinalSpeed", 2);

    }
    public void setOrinalSpeed()
    {
        speed = orignalSpeed;
    }

    public abstract void inTheWall();

    void OnTriggerExit2D(Collider2D other)
    {
        // Any trigger exit clears the flag, not only leaving a bound.
        isInWall = false;
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "CarBody")
        {
            // The other car is pushed along this car's heading.
            other.GetComponent<CarModel>().setCollisonBack(rot);

        }
        else if (other.name == "Diamond")
        {
            updateLifeProgress(PrefsManager.diamondLifeValue);
            // While the count is at or below the maximum, the diamond is moved to a random spot
            // and reused. Otherwise it is destroyed and the count is lowered.
            if (PrefsManager.diamondNum <= PrefsManager.diamondMaxNum)
            {
                other.gameObject.transform.localPosition = PrefsManager.getRandTargetPos();
            }
            else
            {
                Destroy(other.gameObject);
                PrefsManager.diamondNum--;
            }
        }
        else if (other.name == "TopBound" || other.name == "BottomBound" || other.name == "LeftBound" || other.name == "RightBound")
        {
            transform.DOKill();
            // Pushback runs before isInWall is set, so the first wall contact still bounces the
            // car; later ones inside the wall are skipped.
            setCollisonBack();
            collisionWall();
            isInWall = true;
        }
    }
    public void OnTriggerStay2D(Collider2D other)
    {
        if (other.name == "TopBound" || other.name == "BottomBound" || other.name == "LeftBound" || other.name == "RightBound")
        {
            // On every physics step inside a bound, the subclass picks a new target.
            inTheWall();

        }
    }

    public void deaded()
    {
        // An inactive car returns at once, so repeated death reports have no effect.
        if (gameObject.activeSelf)
        {
            Handheld.Vibrate();
        }
        else
        {
            return;
        }
        // Needs a MainBoard on the parent for the effect, the dropped diamonds and the
        // remaining-count update.
        transform.parent.GetComponent<MainBoard>().showPsEffect(1, transform.localPosition);
        transform.parent.GetComponent<MainBoard>().mergeDiamonds(10, transform.localPosition);
        onDead();
        lifeSliderObj.SetActive(false);
        // Cancels the weapon's InvokeRepeating and any pending boost reset.
        CancelInvoke();
        gameObject.SetActive(false);

        transform.parent.GetComponent<MainBoard>().updateLeftNpcNum();
    }

    public void setCarTypeIndex(int carIndex)
    {
        GetComponent<SpriteRenderer>().sprite = GameManager.instance.carSprites[carIndex];
        carTypeIndex = carIndex;
        // Car indices 5 and up are drawn at 0.6 scale, the rest at 0.5.
        if (carIndex >= 5)
        {
            transform.localScale = new Vector3(0.6f, 0.6f, 1);
        }
        else
        {
            transform.localScale = new Vector3(0.5f, 0.5f, 1);
        }

    }

    public abstract void onDead();

    public void setCarWeaponType(int type)
    {
        carWeaponType = type;
        // The weapon becomes a child that shares the car's tag, and its name "CarWeapon" is what
        // Bullet checks.
        carWeaponObj = Instantiate(GameManager.instance.carWeaponFabs[type], gameObject.transform);
        carWeaponObj.tag = gameObject.tag;
        carWeaponObj.name = "CarWeapon";

        // Weapon 6 calls shoot1 every 1 s and weapon 2 calls shoot every 0.35 s, both after 0.5 s.
        // All other weapons make a collision-type car.
        if (type == 2 || type == 6)
        {
            setCarType(GameManager.CarType.BulletType);
            if (type == 6)
            {
                // Sets the colour on bulletFab itself, so bullets instantiated from it afterwards
                // inherit it.
                bulletFab.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                InvokeRepeating("shoot1", 0.5f, 1f);
            }
            else
            {
                InvokeRepeating("shoot", 0.5f, 0.35f);
            }
        }
        else
        {
            setCarType(GameManager.CarType.CollisionType);
        }

        // Shrinks weapons 0, 1 and 4 on cars 0 to 4; relies on setCarTypeIndex having run first.
        if (type == 0 || type == 1 || type == 4)
        {
            if (carTypeIndex == 0 || carTypeIndex == 1 || carTypeIndex == 2
                || carTypeIndex == 3 || carTypeIndex == 4)
            {
                carWeaponObj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            }
        }
    }



    public void setSameTag(string tagStr)
    {
        tagString = tagStr;
        gameObject.tag = tagStr;
        if (carWeaponObj != null)
        {
            carWeaponObj.tag = tagStr;
        }
        // bulletFab is tagged too, so new bullets carry the tag Bullet compares.
        bulletFab.tag = tagStr;
    }

    public abstract void shoot();
    public abstract void shoot1();
}

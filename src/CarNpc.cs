/*
 * AI-driven car. Start picks a random body and weapon, then derives speed, life, weight and damage
 * from PrefsManager levels. Update steers toward a target position from MainBoard and picks a new
 * one when within 1 unit. Collision-type cars boost when already facing the new target. Shots
 * spawn bullets under the parent that tween forward and then disappear. initParas must run before
 * Start, which uses the slider and tag set there.
 */
using DG.Tweening;
using UnityEngine;

public class CarNpc : CarModel
{
    Vector3 targetPos;
    [HideInInspector]
    public int carNpcIndex;

    protected override void Start()
    {
        base.Start();

        // Integer Random.Range excludes the maximum, so the body index is 0..6 and the weapon
        // index below is 0..7.
        int ctIndex = Random.Range(0, 7);
        setCarTypeIndex(ctIndex);
        int weaponIndex = Random.Range(0, 8);
        if (weaponIndex == 8)
        {
            weaponIndex = 7;
        }
        // Uses carNpcIndex, so initParas must already have set it.
        setNextGoalPlace();

        int speedLevel = PrefsManager.getSpeedMinLevel(carTypeIndex);
        setSpeed(PrefsManager.getSpeedValue(speedLevel));
        int lifeLevel = PrefsManager.getLifeMinLevel(carTypeIndex);
        lifeCapacity = lifeValue = PrefsManager.getLifeValue(lifeLevel);
        // The level falls in min..max-1 and is then lowered by one, e.g. min 2, max 5 gives 1..3.
        int weightLevel = Random.Range(PrefsManager.getWeightMinLevel(carTypeIndex), PrefsManager.getMaxWeightLevel(carTypeIndex)) - 1;

        collisionBackValue = PrefsManager.getWeightValue(weightLevel);

        damageValue = PrefsManager.getDamageValue(weaponIndex);
        setCarWeaponType(weaponIndex);

        // Slider length scales with life, e.g. life 10 gives 80.
        lifeSliderObj.GetComponent<LifeSlider>().setLifeSliderLength(8 * lifeValue);
    }

    public void initParas(GameObject sliderObj, int carNpcIndex)
    {

        lifeSliderObj = sliderObj;
        setRandNickNameText();
        // A per-NPC tag lets NPCs damage each other while ignoring their own bullets.
        setSameTag("carnpc_" + carNpcIndex);
        this.carNpcIndex = carNpcIndex;
    }

    public void setNextGoalPlace()
    {
        targetPos = transform.parent.GetComponent<MainBoard>().getNpcTargetPos(carNpcIndex);
        setDirection();
    }

    public override void inTheWall()
    {
        targetPos = getRandTargetPos();
        setDirection();
    }

    // Update is called once per frame
    protected override void Update()
    {
        Vector3 v3 = targetPos - transform.localPosition;
        float distance = v3.sqrMagnitude;
        // A squared distance under 1 means within 1 unit.
        if (Mathf.Abs(distance) < 1f)
        {
            setNextGoalPlace();
            if (carType == GameManager.CarType.CollisionType)
            {
                // Only collision-type cars boost; shooting cars keep their speed.
                setIsBoost(targetPos);
            }
        }
        base.Update();

    }

    void setIsBoost(Vector3 targetPos)
    {
        float dir_y = targetPos.y - transform.localPosition.y;
        float dir_x = targetPos.x - transform.localPosition.x;
        float angle = Mathf.Rad2Deg * Mathf.Atan2(dir_y, dir_x);
        if (angle < 0)
        {
            angle += 360;
        }
        // Boosts when the heading is within 10 degrees of the bearing to the target, both in
        // 0..360.
        if (Mathf.Abs(rot - angle) < 10)
        {
            boost();
        }
    }

    public void setRandNickNameText()
    {
        int index = Random.Range(0, GameManager.instance.nickNameStrs.Length);
        setNickNameText(GameManager.instance.nickNameStrs[index]);
    }

    void setDirection()
    {

        Vector3 delta = targetPos - transform.localPosition;
        // Atan2 gives -180..180, shifted to 0..360 to match the wrap logic in CarModel.Update.
        rotD = Mathf.Rad2Deg * Mathf.Atan2(delta.y, delta.x);
        if (rotD < 0)
        {
            rotD += 360;
        }
    }

    //随机获取到目的地
    private Vector3 getRandTargetPos()
    {
        float xPos = Random.Range(-PrefsManager.boundX, PrefsManager.boundX);
        float yPos = Random.Range(-PrefsManager.boundY, PrefsManager.boundY);
        return new Vector3(xPos, yPos, 0);
    }


    public override void showDamageEffect()
    {

    }

    //碰撞时效果
    public override void whenCollision()
    {
        // setCollisonBack calls this before starting its own move, so only earlier tweens are
        // killed.
        transform.DOKill();
    }

    public override void afterCollision()
    {
        // After a pushback the car retargets, since its old heading may be blocked.
        setNextGoalPlace();
    }

    public override void collisionWall()
    {
        setNextGoalPlace();
    }

    public override void onDead()
    {

    }

    public override void addHitDeadPlayerNum(int n)
    {
        // The count grows by one per call whatever n is.
        killNum++;
        D.d("-------------------npckillNum==" + killNum);
    }
    public override void shoot()
    {
        float xV = Mathf.Cos(rot / Mathf.Rad2Deg);
        float yV = Mathf.Sin(rot / Mathf.Rad2Deg);
        // The bullet spawns a fifth of this vector ahead (0.8 units), then travels 4 more units in
        // 0.3 s before disappear runs.
        Vector3 fV = new Vector3(xV * 4, yV * 4, 0);

        GameObject bulletObj = Instantiate(bulletFab, transform.localPosition + fV / 5, Quaternion.identity, transform.parent);
        bulletObj.transform.rotation = Quaternion.AngleAxis(rot - 90, new Vector3(0, 0, 1));
        // Bullet reads the shooter's damage and tag through carObj.
        bulletObj.GetComponent<Bullet>().carObj = gameObject;
        Vector3 tv = bulletObj.transform.localPosition + fV;

        bulletObj.transform.DOMove(tv, 0.3f).SetEase(Ease.Linear).onComplete = () =>
                     {
                         bulletObj.GetComponent<Bullet>().disappear();
                     };
    }

    public override void shoot1()
    {

        float xV = Mathf.Cos(rot / Mathf.Rad2Deg);
        float yV = Mathf.Sin(rot / Mathf.Rad2Deg);
        // Same pattern with reach 5: spawned 1 unit ahead, 5 more units over 0.5 s, using
        // bullet1Sprite.
        Vector3 fV = new Vector3(xV * 5, yV * 5, 0);

        GameObject bulletObj = Instantiate(bulletFab, transform.localPosition + fV / 5, Quaternion.identity, transform.parent);
        bulletObj.transform.rotation = Quaternion.AngleAxis(rot - 90, new Vector3(0, 0, 1));
        bulletObj.GetComponent<Bullet>().carObj = gameObject;
        bulletObj.GetComponent<SpriteRenderer>().sprite = bullet1Sprite;
        Vector3 tv = bulletObj.transform.localPosition + fV;

        bulletObj.transform.DOMove(tv, 0.5f).SetEase(Ease.Linear).onComplete = () =>
                     {
                         bulletObj.GetComponent<Bullet>().disappear();
                     };
    }
}

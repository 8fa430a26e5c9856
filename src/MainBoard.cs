/*
 * Sets up and tracks the playing field: spawns diamonds, places the player, spawns the NPC cars
 * with life sliders, and keeps each slider following its car every frame. It counts surviving cars
 * for GameScene and forwards the player's death and revive. It also spawns hit effects and drops
 * diamonds. It picks where each NPC drives next, chasing the player or another NPC more often as
 * the field thins out.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;  
public class MainBoard : MonoBehaviour {
    public GameObject roleObj;
    [HideInInspector]
    public List<GameObject> carNpcs;
    public GameObject carNpcFab;
    public CanvasLifes canvasLifes;
    public GameObject sparksPsFab;
    public GameObject cfx4HitBPsFab;
    public GameObject cfx3HitMiscDPsFab;
    public GameObject cfx3FireExplosionPsFab;
    public GameObject cfxPoofPsFab;
    public GameObject cfx3HitSmokePsFab;
   
   
    
    
    public GameObject lifeDiamondFab;
    List<GameObject> lifeDiamonds;
  
    public GameScene gameScene;

    void Start ()
    {
        lifeDiamonds = new List<GameObject>();
        // The global diamond count is reset to the 100 placed here; mergeDiamonds adds to it.
        PrefsManager.diamondNum = 100;
        for (int j = 0; j < PrefsManager.diamondNum; j++)
        {
            // Spawned at the prefab's own position, without a parent.
            Instantiate(lifeDiamondFab);
        }
        // Halving the random point keeps the player's start within the central half of the area.
        roleObj.transform.localPosition = getRandTargetPos()*0.5f;



        carNpcs = new List<GameObject>();
        for (int i = 0; i < PrefsManager.carNpcNum;i++)
        {
            Vector3 initPos = PrefsManager.getRandInitTargetPos();
            GameObject gob = Instantiate(carNpcFab, initPos, Quaternion.identity, transform);
            carNpcs.Add(gob);
            GameObject sliderObj = canvasLifes.addLifeSlider(initPos);
            // carNpcs order matches the order of sliders in canvasLifes, which Update relies on
            // when it moves slider i to car i.
            gob.GetComponent<CarNpc>().initParas(sliderObj,i);
        }
       // The count starts at carNpcNum + 1 because the player is included.
       updateLeftNpcNum();
    }

    public void onRoleDead()
    {
        gameScene.gameOver(getLeftNpcNum(),false);
    }
     public int getLeftNpcNum()
    {
        int num = 0;
        for (int i=0;i< carNpcs.Count; i++)
        {
            if (carNpcs[i].activeSelf)
            {
                num++;
            }
        }
        // The player is counted, so the result is live cars, not just NPCs.
        if (roleObj.activeSelf)
        {
            num++;
        }
       
        return num;
    }
    public void updateLeftNpcNum()
    {
        gameScene.updateLeftNpcNum(getLeftNpcNum());
    }
    void Update() {
        for (int i = 0; i < carNpcs.Count; i++)
        {
            Vector3 carPos = carNpcs[i].transform.localPosition;
            canvasLifes.updateLifeSilderPos(i,carPos);
        }
        
    }
    
    public void showPsEffect(int psType,Vector3 pos)
    {
        GameObject fxObj;
        // psType picks one of six prefabs: 0 poof, 1 fire explosion, 2 misc hit, 3 hit B, 4
        // sparks, 5 smoke; any other value spawns nothing.
        if (psType == 0)
        {
            
                fxObj = Instantiate(cfxPoofPsFab, pos, Quaternion.identity);
                fxObj.GetComponent<ParticleSystem>().Play();
            

        }
        else if (psType == 1)
        {

            fxObj = Instantiate(cfx3FireExplosionPsFab, pos, Quaternion.identity);
            fxObj.GetComponent<ParticleSystem>().Play();
        }
        else if (psType == 2)
        {

            fxObj = Instantiate(cfx3HitMiscDPsFab, pos, Quaternion.identity);
            fxObj.GetComponent<ParticleSystem>().Play();
        }
        else if (psType == 3)
        {

            fxObj = Instantiate(cfx4HitBPsFab, pos, Quaternion.identity);
            fxObj.GetComponent<ParticleSystem>().Play();
        }
        else if (psType == 4)
        {

            fxObj = Instantiate(sparksPsFab, pos, Quaternion.identity);
            fxObj.GetComponent<ParticleSystem>().Play();
        }
        else if (psType == 5)
        {

            fxObj = Instantiate(cfx3HitSmokePsFab, pos, Quaternion.identity);
            fxObj.GetComponent<ParticleSystem>().Play();
        }
        
    }
   public void mergeDiamonds(int diamondNum,Vector3 v3)
    {
        for (int i = 0; i < diamondNum; i++)
        {
            GameObject gObj =Instantiate(lifeDiamondFab, v3, Quaternion.identity);
            float x = Random.Range(-2f, 2f);
            float y = Random.Range(-2f, 2f);
            Vector3 v32 = new Vector3(v3.x + x, v3.y + y, v3.z);
            // Each diamond waits 0.3 s, then slides for 0.3 s to a random point within ±2 of the
            // drop spot, scattering the pile.
            gObj.transform.DOLocalMove(v32, 0.3f).SetDelay(0.3f);
        }
        PrefsManager.diamondNum += diamondNum;
    }
    public void gameResumeBack()
    {
        roleObj.SetActive(true);
        roleObj.GetComponent<Role>().GoOn();
    }
    int getRank()
    {
        int killNum = roleObj.GetComponent<CarModel>().killNum;
        // Rank 0 means the player has no kills. Otherwise the rank is 1 plus the NPCs with
        // strictly more kills, dead ones included; e.g. 3 kills against NPCs with 5, 3 and 1 gives
        // rank 2.
        if (killNum == 0)
        {
            return 0;
        }
        int rank = 1;
        for (int i = 0; i < carNpcs.Count; i++)
        {
          int npcKillNum = carNpcs[i].GetComponent<CarModel>().killNum;
            if (npcKillNum > killNum)
            {
                rank++;
            }
        }
        return rank;
    }
    public Vector3 getNpcTargetPos(int roleNpcIndex)
    {
        // Integer overload, so n is a whole number from 0 to 9.
        float n = Random.Range(0, 10);
       
        // Chases the player on 20% of rolls, or on 90% once fewer than 8 cars remain, but only
        // when this NPC is within 20 units of a live player.
        if (n >= 8|| (getLeftNpcNum()<8&&n >= 1))
        {
            Vector3 npcRolePos = carNpcs[roleNpcIndex].transform.localPosition;
            if (Vector3.Distance(npcRolePos, roleObj.transform.localPosition) < 20&&roleObj.activeSelf)
            {
                return roleObj.transform.localPosition;
            }
        }

        // With more than 8 cars left, the NPC otherwise wanders to a random point.
        if (getLeftNpcNum() > 8)
        {
           return getRandTargetPos();
        }
        float distance = 1000;
  
        // With 8 or fewer cars and n == 9 (10%), the NPC heads for the first other live NPC found
        // within 10 units.
        if (n >= 9)
        {
            Vector3  curPos = carNpcs[roleNpcIndex].transform.localPosition;
            for (int i=0;i< carNpcs.Count; i++)
            {
                
                if ( !carNpcs[i].activeSelf ||i==roleNpcIndex)
                {
                    continue;
                }
                Vector3 v3 = carNpcs[i].transform.localPosition;
                distance = Vector3.Distance(v3, curPos);
                if (distance < 10)
                {
                    return v3;
                }
            }
        }

        return getRandTargetPos();
    }
    Vector3 getRandTargetPos()
    {
        // Uniform random point inside the play rectangle, with z = 0.
        float x = Random.Range(-PrefsManager.boundX, PrefsManager.boundX);
        float y = Random.Range(-PrefsManager.boundY, PrefsManager.boundY);
        return new Vector3(x, y, 0);
    }
    
    

}

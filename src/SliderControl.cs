/*
 * Snaps a scrollbar-based weapon picker to eight evenly spaced stops, with weapon i at value
 * 2i/14. OnPointerUp maps the bar to the nearest stop, reports that index to selectWeapon and sets
 * a target, and Update then eases the bar there with SmoothDamp. OnPointerDown halts motion while
 * dragging. The weapon buttons place the bar on a stop before reusing OnPointerUp, and
 * OnButtonClick sets quarter targets without changing the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderControl : MonoBehaviour
{
    public Scrollbar m_Scrollbar;
    public ScrollRect m_ScrollRect;
    private float mTargetValue;
    private bool mNeedMove;
    private const float MOVE_SPEED = 1f;
    private const float SMOOTH_TIME = 0.2f;
    private float mMoveSpeed;
    public SelectWeapon selectWeapon;

    // Use this for initialization
    void Start()
    {
        // The integer product comes before the float division, so stored index 3 gives 6/14, about
        // 0.43; since value already equals the target, Update finds it there and stops.
        m_Scrollbar.value = mTargetValue = PrefsManager.getCurrentWeaponIndex() * 2 / 14f;
        mNeedMove = true;
        mMoveSpeed = 0;
    }

    public void OnPointerDown()
    {
        mNeedMove = false;
    }

    public void weapon_0_click()
    {
        weaponClick(0);
    }
    public void weapon_1_click()
    {
        weaponClick(1);
    }
    public void weapon_2_click()
    {
        weaponClick(2);
    }
    public void weapon_3_click()
    {
        weaponClick(3);
    }
    public void weapon_4_click()
    {
        weaponClick(4);
    }
    public void weapon_5_click()
    {
        weaponClick(5);
    }
    public void weapon_6_click()
    {
        weaponClick(6);
    }
    public void weapon_7_click()
    {
        weaponClick(7);
    }

    public void weaponClick(int weaponIndex)
    {
        mNeedMove = false;
        // Placing the bar exactly on the weapon's stop makes OnPointerUp's band test select that
        // same weapon.
        this.m_Scrollbar.value = 1 / 14f * (weaponIndex * 2);
        this.OnPointerUp();
    }

    public void OnPointerUp()
    {
        // 一共8个武器
        var segmentSize = 1 / 14f; 
        // Each band spans two segments around a stop: for example 0.3 is 4.2/14, which falls at or
        // below 5/14, so weapon 2 is chosen with target 4/14.
        if (m_Scrollbar.value <= segmentSize)
        {
            mTargetValue = 0f;
            selectWeapon.setCurrentWeaponIndex(0);
        }
        else if (m_Scrollbar.value <= segmentSize * 3)
        {
            mTargetValue = segmentSize * 2;
            selectWeapon.setCurrentWeaponIndex(1);
        }
        else if (m_Scrollbar.value <= segmentSize * 5)
        {
            mTargetValue = segmentSize * 4;
            selectWeapon.setCurrentWeaponIndex(2);
        }
        else if (m_Scrollbar.value <= segmentSize * 7)
        {
            mTargetValue = segmentSize * 6;
            selectWeapon.setCurrentWeaponIndex(3);
        }
        else if (m_Scrollbar.value <= segmentSize * 9)
        {
            mTargetValue = segmentSize * 8;
            selectWeapon.setCurrentWeaponIndex(4);
        }
        else if (m_Scrollbar.value <= segmentSize * 11)
        {
            mTargetValue = segmentSize * 10;
            selectWeapon.setCurrentWeaponIndex(5);
        }
        else if (m_Scrollbar.value <= segmentSize * 13)
        {
            mTargetValue = segmentSize * 12;
            selectWeapon.setCurrentWeaponIndex(6);
        }
        else
        {
            mTargetValue = 1;
            selectWeapon.setCurrentWeaponIndex(7);
        }
        mNeedMove = true;
        // Zeroing the carried velocity makes SmoothDamp start the new glide from rest.
        mMoveSpeed = 0;
    }

    public void OnButtonClick(int value)
    {
        switch (value)
        {
            // 0%
            case 1:
                mTargetValue = 0;
                break;
            // 25%
            case 2:
                mTargetValue = 0.25f;
                break;
            // 50%
            case 3:
                mTargetValue = 0.5f;
                break;
            // 75%
            case 4:
                mTargetValue = 0.75f;
                break;
            // 100%
            case 5:
                mTargetValue = 1f;
                break;
            default:
                Debug.LogError("!!!!!");
                break;
        }
        // Velocity is not reset here, so a glide already under way keeps its current speed toward
        // the new target.
        mNeedMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        // 向目标移动
        if(mNeedMove)
        {
            // Within 0.01 the bar is set exactly on target and motion stops, since SmoothDamp only
            // approaches the target gradually.
            if (Mathf.Abs(m_Scrollbar.value - mTargetValue) < 0.01f)
            {
                m_Scrollbar.value = mTargetValue;
                mNeedMove = false;
                return;
            }
            m_Scrollbar.value = Mathf.SmoothDamp(m_Scrollbar.value, mTargetValue, ref mMoveSpeed, SMOOTH_TIME);
        }
    }
}

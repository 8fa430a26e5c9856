/*
 * Instantiates life-slider objects from sliderFab under parentObj and keeps them in a list, so
 * callers can reposition or rename them by creation-order index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasLifes : MonoBehaviour
{

    public GameObject parentObj;

    List<GameObject> lifeSliders;

    public GameObject sliderFab;

    void Awake()
    {
        // Filled in Awake so addLifeSlider works even when called before this object's Start.
        lifeSliders = new List<GameObject>();
    }

    void Start()
    {

    }
    public GameObject addLifeSlider(Vector3 v3)
    {
        GameObject sliderObj = Instantiate(sliderFab, v3, Quaternion.identity, parentObj.transform);
        lifeSliders.Add(sliderObj);
        return sliderObj;
    }
    public void updateLifeSilderPos(int index, Vector3 v3)
    {
        // Places the slider 0.5 units above the given position.
        v3.y += 0.5f;
        lifeSliders[index].transform.localPosition = v3;
    }
    public void setNameText(int index, string name)
    {
        lifeSliders[index].GetComponent<LifeSlider>().setName(name);
    }

    void Update()
    {

    }

}

/*
 * Consent panel whose OK button is enabled only while both toggles are on; pressing OK saves
 * acceptance through PrefsManager and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PolicyPanel : MonoBehaviour
{
    public GameObject toggleButton1;
    public GameObject toggleButton2;

    public GameObject okButton;



    // Use this for initialization
    void Start()
    {
        toggleButton1.GetComponent<Toggle>().isOn = true;
        toggleButton2.GetComponent<Toggle>().isOn = true;

        okButton.GetComponent<Button>().interactable = true;
    }

    public void toggleButton1Click(bool b)
    {
        // Both toggle handlers ignore the passed value and re-read both toggles, so changes in
        // either order give the same result.
        okButton.GetComponent<Button>().interactable = (toggleButton2.GetComponent<Toggle>().isOn && toggleButton1.GetComponent<Toggle>().isOn);
    }

    public void toggleButton2Click(bool b)
    {
        okButton.GetComponent<Button>().interactable = (toggleButton2.GetComponent<Toggle>().isOn && toggleButton1.GetComponent<Toggle>().isOn);
    }

    public void okClick()
    {
        PrefsManager.setIsAccept(true);

        this.gameObject.SetActive(false);
    }


    // Update is called once per frame
    void Update()
    {

    }
}

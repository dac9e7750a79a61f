/*
 * Step three of registration. It shows the name of the starter chosen by element; cancel pops back
 * through UIRegister, and submit advances to step four.
 */
using UnityEngine;

public class UIRegisterStepThree : MonoBehaviour
{
    private ElementProperty selectedEp;
    private UIRegister mRegister;
    public UILabel monsterNameLabel;
    public UILabel descLabel;

    public ElementProperty SelectedEp
    {
        get
        {
            return this.selectedEp;
        }
        set
        {
            this.selectedEp = value;
            // Only Fire, Wood and Water set the label. Any other element is still stored, but the
            // label keeps its previous text.
            switch (this.selectedEp)
            {
                case ElementProperty.Fire:
                    this.monsterNameLabel.text = "孙悟空";
                    break;
                case ElementProperty.Wood:
                    this.monsterNameLabel.text = "猪悟能";
                    break;
                case ElementProperty.Water:
                    this.monsterNameLabel.text = "三公主";
                    break;
            }
        }
    }

    private void Start()
    {
        this.mRegister = NGUITools.FindInParents<UIRegister>(base.gameObject.transform.parent.gameObject);
    }

    private void OnCancel()
    {
        this.mRegister.Pop();
    }

    private void OnSubmit()
    {
        Debug.Log("selectedEp = " + this.selectedEp);
        this.mRegister.ForwordStep4();
    }

    private void CallWhenPop()
    {
        // Moves mRegister's selected element object back under panel2 with its saved scale and
        // position, and re-enables its collider so it can be tapped again.
        this.mRegister.selectedEp.transform.parent = this.mRegister.panel2.transform;
        this.mRegister.selectedEp.transform.localScale = this.mRegister.selectedOrgScale;
        this.mRegister.selectedEp.transform.localPosition = this.mRegister.selectedOrgPosition;
        BoxCollider collider = this.mRegister.selectedEp.GetComponent<BoxCollider>();
        collider.enabled = true;
    }
}

/*
 * Grows and lifts a child Text label. On every enable, start and disable, it resets the label to
 * font size zero at the local origin. Each FixedUpdate then raises the size by one, up to 35, and
 * moves the label up by a small world offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboTextEffect : MonoBehaviour
{

    Text            ComboText;
    Vector3         VerticalOffset = new Vector3(0, 0.001f, 0);


    void Awake()
    {
      // Caches the first Text found among the children, and every later method uses this
      // reference.
      ComboText = gameObject.GetComponentInChildren<Text>();
      ComboText.fontSize = 0 ;
      ComboText.transform.localPosition = Vector3.zero ;
    }


    void OnDisable()
    {
      ComboText.fontSize = 0 ;
      ComboText.transform.localPosition = Vector3.zero ;
    }



  void OnEnable()
    {
        ComboText.fontSize = 0 ;
        ComboText.transform.localPosition = Vector3.zero ;
    }



    void Start()
    {
        ComboText.fontSize = 0 ;
        ComboText.transform.localPosition = Vector3.zero ;
    }


    void FixedUpdate()
    {
      if (ComboText.fontSize < 35)
        ComboText.fontSize++;
      ComboText.transform.position +=  VerticalOffset;
    }


    public void SetTextColor(Color c){
        ComboText.color = c;
    }

  public void SetTextValue(int value)
  {
    ComboText.text = value.ToString();
  }

}

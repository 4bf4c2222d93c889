/*
 * Shows a number by setting this object's Image to a sprite from Font/numbers_transparent, which
 * is loaded again on each SetImage call. yourNumber picks which block of that sheet is used:
 * offset 18 or offset 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberSetImage : MonoBehaviour
{
    //falseはHigh&Lowゲーム表示用
    public bool yourNumber;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetImage(int number)
    {

        Image targetImage;
        Sprite[] sprites;

        //Imageを取得する
        targetImage = gameObject.GetComponent<Image>();

        //表示するスプライトを取得する
        sprites = Resources.LoadAll<Sprite>("Font/numbers_transparent");

        if (yourNumber)
        {
            SetImageYourNumber(targetImage, sprites, number);

        }
        else
        {
            SetImageHightLow(targetImage, sprites, number);
        }
    }

    private void SetImageYourNumber(Image image, Sprite[] sprites, int number)
    {
        // Number 1 maps to sprite 18, and each higher number maps to the next index.
        image.sprite = sprites[(number - 1) + 18];
    }

    private void SetImageHightLow(Image image, Sprite[] sprites, int number)
    {
        // Number 1 maps to index 0; zero, or a number past the loaded count, throws.
        image.sprite = sprites[number - 1];
    }
}

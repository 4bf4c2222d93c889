/*
 * Spawns note objects as children of this object at random positions, sizes and angles, plays a
 * random splash clip for each, and destroys them all on request. Start must run before
 * MusicalNotesAdd, because it creates arrayList, the record that MusicalNotesRemove walks.
 * Choosing a size also vibrates the device and fires the view animator's shakeTrigger, so each
 * added note shakes the screen.
 */
using UnityEngine;
using System.Collections;

public class MusicalNotesAnimationManager : MonoBehaviour
{
    //Viewに表示されている音符のオブジェクト情報
    public GameObject[] musicalNotesAnimations;

    //効果音用のAudioSource
    public AudioSource effectAudioSource;

    //音符がはじける際の効果音
    public AudioClip[] musicalNotesSplashAudioClips;

    //Animatorコンポーネント
    public Animator viewAnimator;

    //Animationが発生している音符の情報を保持する
    public ArrayList arrayList;

    //音符のアニメーション中かどうかを判断するフラグ
    private bool musicalNotesAnimationState;

    void Start()
    {
        arrayList = new ArrayList();
    }

    void Update()
    {

    }


    //音符の追加
    public void MusicalNotesAdd()
    {

        //ランダムで音符の生成位置を決定する
        int x = Random.Range(-400, 401);
        // Integer Random.Range excludes its maximum, so x lies from -400 to 400 and y from -135 to
        // 145, in this parent's local units.
        int y = Random.Range(-135, 146);

        //生成する音符をランダムに決定する 
        GameObject musicalNoteObject = Instantiate(musicalNotesAnimations[Random.Range(0, musicalNotesAnimations.Length)]);
        // Parenting happens before scale, angle and position are set, so all three are local to
        // this object.
        musicalNoteObject.transform.parent = transform;

        //生成した音符の大きさをランダムに指定する
        musicalNoteObject.transform.localScale = SettingRandomScale();

        //生成した音符の角度をランダムに指定する
        musicalNoteObject.transform.localEulerAngles = SettingRandomRotation();

        //生成した音符の座標をランダムに指定する
        musicalNoteObject.transform.localPosition = new Vector3(x, y, 0f);

        arrayList.Add(musicalNoteObject);

        //音符の効果音をランダムで再生する
        RandomEffectAudioPlay();
    }


    //音符の削除
    public void MusicalNotesRemove()
    {
        // Destroys every note recorded by MusicalNotesAdd, then starts a new empty list.
        foreach (GameObject gobj in arrayList)
        {
            Destroy(gobj);
        }

        arrayList = new ArrayList();
    }


    //音符の大きさをランダムに指定する
    private Vector3 SettingRandomScale()
    {

        Vector3 scale;
        scale = new Vector3();

        // The integer range gives 1, 2 or 3, which picks a uniform scale of 30, 60 or 90.
        int scaleType = Random.Range(1, 4);

        switch (scaleType)
        {
            case 1:
                scale = new Vector3(30f, 30f, 30f);
                break;
            case 2:
                scale = new Vector3(60f, 60f, 60f);
                break;
            case 3:
                scale = new Vector3(90f, 90f, 90f);
                break;
            default:
                scale = new Vector3(150f, 150f, 150f);
                break;
        }

        //バイブを鳴らす
        if (SystemInfo.supportsVibration)
        {
            Handheld.Vibrate();
        }

        //画面を振動させる
        viewAnimator.SetTrigger("shakeTrigger");

        return scale;
    }

    //音符の角度をランダムに指定する
    private Vector3 SettingRandomRotation()
    {

        // Range(0, 361) yields 0 to 360 degrees, turning the note about the z axis only.
        int angle = Random.Range(0, 361);

        return new Vector3(0f, 0f, angle);
    }


    //音符の効果音をランダムで再生する
    private void RandomEffectAudioPlay()
    {

        // clipIndex lies from 0 to one less than the clip count, so an empty clip array makes the
        // lookup throw.
        int clipIndex = Random.Range(0, musicalNotesSplashAudioClips.Length);
        effectAudioSource.PlayOneShot(musicalNotesSplashAudioClips[clipIndex]);
    }
}

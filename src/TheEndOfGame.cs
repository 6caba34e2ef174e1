/*
 * Runs the game's ending once the cashier holds a product: Update takes control away from the
 * player, and FixedUpdate then moves through stages opened by boolean flags. EndMethod types out a
 * spoken line, and when that coroutine finishes it sets toRise, which lifts the player and later
 * starts the flashing light. FlashingLight sets toGo, which sends the player toward the heaven
 * transform, fades the end text in and out, plays a scream and quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TheEndOfGame : MonoBehaviour
{
    [SerializeField] GameObject mainCamera, player, crossHair;
    [SerializeField] InGameUI inGameUI;
    [SerializeField] Text endText;
    [SerializeField] Cachier cashier;
    [SerializeField] GameObject cityLine,mainLight;
    [SerializeField] GameObject dura,moneyUI;
    [SerializeField] Transform heaven;
    [SerializeField] AudioSource screamSound;
    AudioSource source;
    /// <summary>
    /// oneTimeTakeover and toStartCoroutine are one-shot guards; toEndIt, toGo and toRise each open
    /// a later stage and are never cleared.
    /// </summary>
    bool oneTimeTakeover = true,toStartCoroutine=true,toEndIt,toGo,toRise;
    [SerializeField] Text directSpeech;
    bool oneTimePlay = true, toScream=true, oneTimePlayEndSound = true;

    float aColorEndText;
    float timeToTurnLightOn = 0, timeToGoToHeaven = 0,endTextProgress;
    // Start is called before the first frame update
    void Start(){source = GetComponent<AudioSource>();}
    /// <summary>
    /// Nine cycles of 1 s off, a brief on, a random off and 0.1 s on take about 11.5 to 23 seconds
    /// in all; the light ends on and the climb is scheduled 2 seconds later.
    /// </summary>
    IEnumerator FlashingLight(){
        for (int i = 0; i < 9; i++)
        {
            mainLight.SetActive(false);
            yield return new WaitForSeconds(1);
            mainLight.SetActive(true);
            yield return new WaitForSeconds(Random.Range(0.1f,0.2f));
            mainLight.SetActive(false);
            yield return new WaitForSeconds(Random.Range(0.075f,1.25f));
            mainLight.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
        mainLight.SetActive(true);
        toGo = true;
        timeToGoToHeaven = Time.time+2;
        
    }
    /// <summary>
    /// Appends one character every 0.05 s, so the string's length sets the typing time; after the
    /// pause it clears the text and sets toRise, the flag EndMethod waits on.
    /// </summary>
    IEnumerator TextAppearing(string str,float timeToStart,float timeToDisappear)
    {
        yield return new WaitForSeconds(timeToStart);
        foreach(char letter in str){
            directSpeech.text += letter;
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(timeToDisappear);
        directSpeech.text = "";
        toRise = true;
    }
    void EndMethod(){
        // EndMethod runs every physics step, so this guard keeps the speech coroutine from
        // starting again.
        if(oneTimePlay){ 
            StartCoroutine(TextAppearing("- You did the job... You passed through your scariest memory... Now it's time to go... Good luck, Andrew Nelson...",0,5));
            oneTimePlay = false;
            moneyUI.SetActive(false);
        } 
        if(toRise){
            if(oneTimePlayEndSound==true){
                source.Play();
                oneTimePlayEndSound=false;
            }
            // Fades the end sound in by deltaTime per step, so it reaches full volume in about a
            // second.
            source.volume+=Time.deltaTime;
            inGameUI.toPause = false;
            cityLine.SetActive(false);
            // With a 0.02 s step this covers 0.05% of the remaining distance per step, a very slow
            // ease toward y = 3000.
            player.transform.position = Vector3.Lerp(player.transform.position,new Vector3(player.transform.position.x,3000,player.transform.position.z),0.025f*Time.deltaTime);
            player.transform.rotation = Quaternion.Lerp(player.transform.rotation,Quaternion.Euler(new Vector3(90,0,0)),0.5f*Time.deltaTime);
            // timeToTurnLightOn was set 7.5 s after the takeover; if toRise comes later, the
            // lights start on the first rising step.
            if(Time.time >= timeToTurnLightOn && toStartCoroutine==true){
                StartCoroutine(FlashingLight());
                toStartCoroutine = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps heaven directly above the player, so the final climb goes straight up.
        heaven.position = new Vector3(player.transform.position.x,heaven.position.y,player.transform.position.z);
        // oneTimeTakeover makes the takeover run once. After that, the destroyed PlayerController
        // cannot be restored.
        if(cashier.product!=null && oneTimeTakeover){
            crossHair.SetActive(false);
            player.transform.eulerAngles = new Vector3(0,180,0);
            mainCamera.transform.eulerAngles = new Vector3(0,180,0);
            mainCamera.GetComponent<CameraController>().enabled=false;
            player.GetComponent<MeshRenderer>().enabled = false;
            oneTimeTakeover = false;
            toEndIt = true;
            Destroy(player.GetComponent<PlayerController>());
            // Schedules the flashing light relative to the takeover, not to the end of the speech.
            timeToTurnLightOn = Time.time+7.5f;
            dura.SetActive(true);
            
        }
    }
    void FixedUpdate(){
        if(toEndIt){
            player.GetComponent<AudioSource>().enabled = false;
            EndMethod();
        }
        if(toGo){
            mainCamera.GetComponent<Camera>().farClipPlane = 10000;
            // Runs after EndMethod in the same step, so this 0.1 pull toward -90 degrees outweighs
            // EndMethod's pull toward 90.
            player.transform.rotation = Quaternion.Lerp(player.transform.rotation,Quaternion.Euler(new Vector3(-90,0,0)),0.1f);
            if(Time.time >= timeToGoToHeaven){
                if(player.transform.position.y<3860){
                    // Each step moves 0.5% of the remaining distance, so the approach slows as the
                    // player nears heaven.
                    player.transform.position = Vector3.Lerp(player.transform.position,heaven.position,0.005f);
                }
                else{
                    endText.color = new Color(0,0,0,aColorEndText);
                    // Progress grows 0.005 per step: alpha rises until progress 1, holds until
                    // 1.25, then falls; the scream plays at 2.775 and the quit comes at 3.4, 680
                    // steps after the climb ends.
                    endTextProgress+=0.005f;
                    if(endTextProgress<=1){
                        aColorEndText+=0.005f;
                    }
                    else if(endTextProgress>=1.25f){
                        aColorEndText-=0.005f;
                    }
                    if(endTextProgress>=2.775f && toScream){
                        screamSound.Play();
                        toScream = false;
                    }
                    if(endTextProgress>=3.4f){
                        // Application.Quit has no effect in the Editor, so the log shows this
                        // point was reached.
                        Application.Quit();
                        Debug.Log("Quit");
                        
                    }
                }
            }
        }
    }
}

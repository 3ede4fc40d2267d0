/*
 * Holds state shared by the two runners. It tracks hearts, throwing knives and score. Score rises
 * by one each second, and every multiple of 50 restores a heart, up to three. A thrown knife
 * starts a slider that refills one knife each time it fills, until the starting maximum is reached
 * again. Damage removes a heart, makes both runners half-transparent and invincible for two
 * seconds, and at zero hearts swaps the UI to game over and disables the obstacle spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour
{
    public int hearts;
    public GameObject[] heartArray;
    public int knifes;
    int maxKnifes;

    public Text knifesCount;

    public Slider knifeSlider;
    bool playerShot;
    public Text ScoreText;
    public float score;

    public float timer;

    public bool invincible;

    public GameObject canvas;

    public AudioSource damageSound;

    void Start()
    {
        // The inspector value becomes the cap before the count is reset to a starting 5.
        maxKnifes = knifes;
        knifes = 5;
        knifesCount.text= knifes.ToString();
    }


    void Update()
    {
        timer+= Time.deltaTime;

        if(timer>=1){
            AddScore(1);
            timer = 0;
        }

        if(playerShot){
            // This check runs before the slider advances, so refilling stops as soon as the count
            // is back at the cap.
            if(knifes == maxKnifes){
                playerShot = false;
            }
            // The slider counts seconds. If its range is 0 to 1, one knife comes back every
            // second.
            knifeSlider.value += Time.deltaTime;

            if(knifeSlider.value >= knifeSlider.maxValue){
                knifes++;
                knifeSlider.value = knifeSlider.minValue;
                knifesCount.text = knifes.ToString();

                if(knifes == maxKnifes){
                    playerShot = false;
                }
            }


        }
    }
    /// <summary>
    /// Callers must check that knives remain, since nothing here stops the count going below zero.
    /// </summary>
    public void Shoot(){
        knifes--;
        knifeSlider.value = knifeSlider.minValue;
        knifesCount.text = knifes.ToString();

        playerShot = true;
    }

    public void DamagePlayer(){
        if(!invincible && hearts > 0){
            damageSound.Play();
            // The coroutine sets invincible on its first line, so a second hit in the same frame
            // is ignored.
            StartCoroutine(Invincible());
            hearts--;
            // Hearts are hidden from the end of heartArray. With 3 hearts, the first hit hides
            // index 2.
            heartArray[hearts].SetActive(false);
            if(hearts == 0){
                canvas.transform.Find("GameObject").gameObject.SetActive(false);
                canvas.transform.Find("GameOver").gameObject.SetActive(true);
                GameObject.FindGameObjectWithTag("ObjSpawner").gameObject.SetActive(false);
            }
        }
    }
    
    public void AddScore(float scoreToAdd){
        score+=scoreToAdd;
        ScoreText.text = "Score " + score;

        // Only totals that land exactly on a multiple of 50 restore a heart. 30 plus a 20-point
        // kill gives 50 and counts, but 45 plus 20 gives 65 and skips it.
        if(score%50 == 0){
            AddHealth();
        }
    }
    public void AddHealth(){
        if(hearts<3){
            hearts++;
            heartArray[hearts-1].SetActive(true);
        }
    }
    IEnumerator Invincible(){
        invincible = true;

        // The search covers the children, so both runners under this parent fade together.
        SpriteRenderer[] children = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer child in children) {
            child.color = new Color(child.color.r,child.color.g,child.color.b,0.5f);
        }
        
        yield return new WaitForSeconds(2);

        foreach (SpriteRenderer child in children) {
            child.color = new Color(child.color.r,child.color.g,child.color.b,1);
        }


        invincible = false;
    }
}

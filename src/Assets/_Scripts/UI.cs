/*
 * Runs the in-game HUD and menus: each frame it reads Tab, Escape and the number keys, then checks
 * for death and drains the timers of any active flasks. The shop and the escape menu pause play by
 * setting Time.timeScale to 0 and unlocking the cursor, and opening one closes the other. Flask
 * keys act on the object tagged Player through its HpAmmo and Movement components. Once HP drops
 * to 0 or below, the death screen takes over and saves the best kill count.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Index 0 is the speed flask (key 2), 1 the damage flask (key 3) and 2 the gold flask (key 4),
    /// matching the order of the Flasks sliders.
    /// </summary>
    public bool[] ActiveFlask = new[] { false, false, false };
    public bool InBase;
    public GameObject DieScreenMenu;
    public GameObject EscapeMenu;
    public GameObject Shop;
    public GameObject Bullet;
    public GameObject MenuUtilities, MenuFlasks, MenuGuns;
    public GameObject[] Flasks;
    public Text KillsText;
    /// <summary>
    /// At most one of these two is true, because each toggle first closes the other.
    /// </summary>
    bool ShopisOpen;
    bool MenuIsOpen;

    #endregion Variables

    #region MainMethods

    void Start()
    {
        // Time.timeScale is global and keeps its value across scene loads, so each scene start
        // resumes play here.
        Cursor.lockState = CursorLockMode.Locked;
        Time.timeScale = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        #region ShopInput
        // The branches below form one else-if chain, so only one key is handled per frame and Tab
        // wins. The shop opens only inside the base and while alive.
        if (Input.GetKeyDown(KeyCode.Tab) && InBase && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().CurrentHp > 0)
        {
            if(MenuIsOpen)
            {
                MenuIsOpen = false;
                EscapeMenu.SetActive(MenuIsOpen);
            }

            ShopisOpen = !ShopisOpen;
            Shop.SetActive(ShopisOpen);

            if (ShopisOpen)
            {
                Cursor.lockState = CursorLockMode.None;
                Time.timeScale = 0f;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                Time.timeScale = 1f;
            }
        }
        #endregion ShopInput

        #region FlaskInput

        else if (Input.GetKeyDown(KeyCode.Alpha1) && Time.timeScale > 0 && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().CheckFlaskQuant(0))
        {
            // The Time.timeScale > 0 check blocks flasks while a menu or the death screen has
            // paused play. Key 1 has no timer slot, and keys 2 to 4 use HpAmmo flask indexes 1 to
            // 3 but timer slots 0 to 2.
            GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().FlaskLife(5f);
            GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().UseFlask(0);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha2) && Time.timeScale > 0 && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().CheckFlaskQuant(1))
        {
            UseFlask(Flasks[0],0);
            GameObject.FindGameObjectWithTag("Player").GetComponent<Movement>().MovementMulti = 1.5f;
            GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().UseFlask(1);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha3) && Time.timeScale > 0 && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().CheckFlaskQuant(2))
        {
            UseFlask(Flasks[1], 1);
            // While slot 1 is inactive, FlaskTimer forces damage back to 5, so one use raises it
            // from 5 to 10 until the slider runs out.
            Bullet.GetComponent<Bullet>().damage += 5f;
            GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().UseFlask(2);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha4) && Time.timeScale > 0 && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().CheckFlaskQuant(3))
        {
            UseFlask(Flasks[2], 2);
            GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().GoldMulti = 2f;
            GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().UseFlask(3);
        }
        #endregion FlaskInput

        else if (Input.GetKeyDown(KeyCode.Escape) && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().CurrentHp > 0)
        {
            if(ShopisOpen)
            {
                ShopisOpen = false;
                Shop.SetActive(ShopisOpen);
            }

            MenuIsOpen = !MenuIsOpen;
            EscapeMenu.SetActive(MenuIsOpen);

            if (MenuIsOpen)
            {
                Cursor.lockState = CursorLockMode.None;
                Time.timeScale = 0f;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                Time.timeScale = 1f;
            }
        }
        
        #region Charakter Dead Screen

        // This runs after input handling on every frame. While HP stays at or below 0 it keeps
        // closing both menus and calls DieScreen again each frame.
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().CurrentHp <= 0)
        {
            if (ShopisOpen || MenuIsOpen)
            {
                ShopisOpen = false;
                Shop.SetActive(ShopisOpen);

                MenuIsOpen = false;
                EscapeMenu.SetActive(MenuIsOpen);
            }
            DieScreen();
        }
        #endregion

        // With timeScale at 0, deltaTime is 0, so flask timers stop draining while the game is
        // paused.
        FlaskTimer();
        
    }

    #endregion MainMethods

    #region ShopLogic
    /// <summary>
    /// Each of the three shop tab methods shows one panel and hides the other two.
    /// </summary>
    public void OpenMenuUtility()
    {
        MenuUtilities.SetActive(true);
        MenuFlasks.SetActive(false);
        MenuGuns.SetActive(false);
    }

    public void OpenMenuFlasks()
    {
        MenuUtilities.SetActive(false);
        MenuFlasks.SetActive(true);
        MenuGuns.SetActive(false);
    }

    public void OpenMenuGuns()
    {
        MenuUtilities.SetActive(false);
        MenuFlasks.SetActive(false);
        MenuGuns.SetActive(true);
    }
    #endregion ShopLogic
    
    #region FlaskLogic
    /// <summary>
    /// The slider is refilled to 1 and the slot is marked active, and FlaskTimer then drains it.
    /// </summary>
    public void UseFlask(GameObject slider, int slot)
    {
        slider.SetActive(true);
        slider.GetComponent<Slider>().value = 1;
        ActiveFlask[slot] = true;
    }


    public void FlaskTimer()
    {
        for (int i = 0; i < 3; i++)
        {
            if (ActiveFlask[i])
            {
                // The slider loses 0.2 per second of scaled time, so a full slider lasts 1 / 0.2 =
                // 5 seconds. At 0 the slot is cleared, and the next frame hides the slider.
                Flasks[i].GetComponent<Slider>().value -= 0.2f * Time.deltaTime;

                if (Flasks[i].GetComponent<Slider>().value <= 0)
                {
                    ActiveFlask[i] = false;
                }
            }
            else
            {
                Flasks[i].SetActive(false);
            }

            // While a slot is inactive, its base value is restored: movement multiplier 1, bullet
            // damage 5 and gold multiplier 1.
            if (!ActiveFlask[0])
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Movement>().MovementMulti = 1f;
            }
            if (!ActiveFlask[1])
            {
                Bullet.GetComponent<Bullet>().damage = 5;
            }
            if(!ActiveFlask[2])
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().GoldMulti = 1f;
            }
        }
    }

    #endregion FlaskLogic

    #region Button Methods

    public void Disable(Button obj)
    {
        obj.interactable = false;
    }

    public void OpenEscapeMenu()
    {
        // Unlike the Escape key path, this always locks the cursor and resumes time, whatever
        // MenuIsOpen becomes.
        MenuIsOpen = !MenuIsOpen;
        EscapeMenu.SetActive(MenuIsOpen);
        Cursor.lockState = CursorLockMode.Locked;
        Time.timeScale = 1f;
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void GoToMainMenu()
    {
        // The time scale is restored before loading because it would otherwise stay at 0 in the
        // next scene.
        Cursor.lockState = CursorLockMode.None;
        Time.timeScale = 1f;
        SceneManager.LoadScene("GameMenu");
    }

    public void ReSpawn()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("SampleScene");
    }

    public void DieScreen()
    {
        // The best kill count is kept as a float under "Kills" and replaced only when the current
        // count is higher: a stored 12 becomes 15 after 15 kills, but stays 12 after 9.
        if(PlayerPrefs.GetFloat("Kills") < GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Kills)
        {
            PlayerPrefs.SetFloat("Kills", GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Kills);
        }
        DieScreenMenu.SetActive(true);
        KillsText.text = GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Kills.ToString();
        // Pausing here leaves Tab and Escape dead too, since both need HP above 0.
        Time.timeScale = 0f;
        Cursor.lockState = CursorLockMode.None;
    }

    #endregion Button Methods

}

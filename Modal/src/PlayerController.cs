/*
 * Controls the player as a flipbook sprite. Update reads keys and the flags raised by InGameUI0,
 * then picks a state in presentPlayerState. The matching animation method steps
 * textureSlideCounter through a texture array on playerMaterial. The three attack states play
 * once, spawn a projectile or hit object when the counter reaches 3, then fall back to run. Ground
 * collisions end a jump and allow jumping again, and trigger contacts handle enemy hits, coins and
 * weapon pickups. Health is a static float reset to 100 in Start, and reaching zero calls
 * InGameUI0.GameEnd.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and keeps its value across scene loads until Start
    /// sets it back to 100.
    /// </summary>
    public static float playerHealthCount = 100;
    public Texture[] runTextures;
    public Texture[] jumpTexture;
    public Texture[] attackTexture;
    public Material playerMaterial;
    /// <summary>
    /// Fractional frame index that grows by speed times deltaTime and is rounded to pick the
    /// texture; for example, speed 12 at 60 fps adds 0.2 per frame, so each texture shows for about
    /// five frames.
    /// </summary>
    public float textureSlideCounter;
    public float runAnimationSpeed;
    public float jumpAnimatedSpeed;
    public float AttackAnimSpeed;
    public Transform shootingTarget;
    public GameObject shuriken;
    public GameObject kunai;
    public int numberOfShuriken;
    public int numberOfKunai;
    public InGameUI0 InGameUiChild;
    public GameController gameControllerInstance;
    /// <summary>
    /// One shot per attack for attack1, attack2 and attack3 in turn; each flag is set true when its
    /// attack starts and false once its object spawns.
    /// </summary>
    bool canShoot = true;
    bool canShoot1 = true;
    bool canShoot2 = true;
    public bool canJump;
    public GameObject deadEffect;
    public enum playerStates
    {
        run, jump, ideal, attack1,attack2,attack3,dead
    };
    public static playerStates presentPlayerState;
  
    // Use this for initialization
    void Start()
    {
        playerHealthCount = 100;
        numberOfKunai = 0;
        numberOfShuriken = 0; 
         textureSlideCounter=0;
        InGameUiChild = InGameUI0.staticInstance;
        presentPlayerState = playerStates.run;
		// Found by name; its TimeScale is the pause signal read in Update.
		gameControllerInstance = GameObject.Find ("GameController").GetComponent<GameController> ();
    }

    // Update is called once per frame
    void Update()
    {
		
		// While paused TimeScale is 0, so no input, animation or state change happens; any
		// TimeScale below 1 has the same effect.
		if (gameControllerInstance != null) 
		{
			if (gameControllerInstance.TimeScale < 1)
			{
				return;
			}
		}

        if (InGameUiChild.isSwordAttack)
        {
            // The sword flag is cleared only when the attack actually starts, so a tap during a
            // jump or an ongoing sword attack stays pending until that state ends.
            if (presentPlayerState != playerStates.attack1 && presentPlayerState != playerStates.jump)
            {
                presentPlayerState = playerStates.attack1;
                textureSlideCounter = 0;
                canShoot = true;
                InGameUiChild.isSwordAttack = false;
            }

        }
        
        // Throw attacks start from any state, even mid-jump, and replace it; the B key starts the
        // animation with no shuriken, and Attack2Animation then skips the throw.
        if (Input.GetKeyDown(KeyCode.B) || InGameUiChild.isShurikenAttack)
        {
            presentPlayerState = playerStates.attack2;
            textureSlideCounter = 0;
            canShoot1 = true;
            InGameUiChild.isShurikenAttack = false;
                     
        }
        if (Input.GetKeyDown(KeyCode.N) || InGameUiChild.isKunaiAttack)
        {
            presentPlayerState = playerStates.attack3;
            textureSlideCounter = 0;
            canShoot2 = true;
            InGameUiChild.isKunaiAttack = false;
        }
       
         // Reads as (Space and canJump) or (isJump and canJump). isJump is cleared only when a
         // jump happens, so a tap in the air makes the player jump again right after landing.
         if (Input.GetKeyDown(KeyCode.Space) &&canJump ||(InGameUiChild.isJump && canJump) )
         {
             
            // Uses the default ForceMode.Force in a single call, so the lift depends on the
            // rigidbody's mass and the physics step.
            GetComponent<Rigidbody>().AddForce(Vector3.up * 500);
            presentPlayerState = playerStates.jump;
             InGameUiChild.isJump = false;
             canJump = false;
            // Mutes this object's AudioSource while airborne; the ground collision sets it back to
            // 1.
            GetComponent<AudioSource>().volume=0;
            SoundController.Static.PlaySingleJumpSound();
            // Each jump costs 2 health, so 50 jumps from 100 reach 0, though the death check runs
            // only in OnTriggerEnter.
            playerHealthCount -= 2f;
        }
        
      
       
            // The ideal state has no case, so in that state no texture is updated.
            switch (presentPlayerState)
            {
                case playerStates.dead:
                    break;
                case playerStates.run:
                    RunAnimation();
                    break;
                case playerStates.jump:
                    JumpAnimation();
                    break;
                 case playerStates.attack1:
                    Attack1Animation();
                    break; 
                  case playerStates.attack2:
                        Attack2Animation();
                        break;
                   case playerStates.attack3:
                        Attack3Animation();
                        break;
                
            }
     

    }
   

    /// <summary>
    /// Loops: with 8 textures the counter resets once it passes 7, and because the reset comes
    /// before the lookup, rounding never picks past index 7.
    /// </summary>
    void RunAnimation()
    {

        if (textureSlideCounter > runTextures.Length - 1)
        {
            textureSlideCounter = 0;
        }
        playerMaterial.mainTexture = runTextures[Mathf.RoundToInt(textureSlideCounter)];
        textureSlideCounter += runAnimationSpeed * Time.deltaTime;

    }
    /// <summary>
    /// Loops like RunAnimation for as long as the state stays jump, which lasts until a ground
    /// collision.
    /// </summary>
    void JumpAnimation()
    {
        if (textureSlideCounter > jumpTexture.Length - 1)
        {
        textureSlideCounter = 0;
        }
        playerMaterial.mainTexture = jumpTexture[Mathf.RoundToInt(textureSlideCounter)];
        textureSlideCounter += jumpAnimatedSpeed * Time.deltaTime;
       
    }
    /// <summary>
    /// Plays the attack frames once. The counter is left past the last index when the state returns
    /// to run, and RunAnimation resets it to 0 if it also exceeds the last run index.
    /// </summary>
    void Attack1Animation()
    {
        if (textureSlideCounter > attackTexture.Length - 1)
        {
            presentPlayerState = playerStates.run;
        }
        else
        {
            playerMaterial.mainTexture = attackTexture[Mathf.RoundToInt(textureSlideCounter)];
            textureSlideCounter += AttackAnimSpeed * Time.deltaTime;
            // The check follows the increment, so with four attack textures a counter of 2.95
            // stepping to 3.1 still fires before the next call ends the attack; with three
            // textures the attack ends just past 2, unless one step covers a whole frame.
            if (textureSlideCounter >= 3.0f && canShoot)
            {
                canShoot = false;

                // Spawns a hidden shuriken as the sword's hit object and removes it after 0.1
                // seconds; this attack spends nothing from numberOfShuriken.
                GameObject newKill= Instantiate(shuriken, shootingTarget.position, shootingTarget.rotation);
                SoundController.Static.PlayAttack1();
                Destroy(newKill, 0.1f);
                newKill.GetComponent<Renderer>().enabled = false;
                
            }
        }
    }
    void Attack2Animation()
    {
        if (textureSlideCounter > attackTexture.Length - 1)
        {
            presentPlayerState = playerStates.run;
        }
        else
        {
         playerMaterial.mainTexture = attackTexture[Mathf.RoundToInt(textureSlideCounter)];
            textureSlideCounter += AttackAnimSpeed * Time.deltaTime;
            // Only here is the shuriken count spent, once per attack, even if the counter stays
            // past 3 for several frames.
            if (textureSlideCounter >= 3 && canShoot1 && numberOfShuriken > 0)
            {
                canShoot1 = false;
                Instantiate(shuriken, shootingTarget.position, shootingTarget.rotation);
                numberOfShuriken -= 1;
                SoundController.Static.playWeaponThrow();

            }
        }
    }
   
    void Attack3Animation()
    {
        if (textureSlideCounter > attackTexture.Length - 1)
        {
            presentPlayerState = playerStates.run;
        }
        else
        {
        playerMaterial.mainTexture = attackTexture[Mathf.RoundToInt(textureSlideCounter)];
        textureSlideCounter += AttackAnimSpeed * Time.deltaTime;
        if (textureSlideCounter >= 3 && canShoot2 && numberOfKunai > 0)
            {
            
               canShoot2 = false;
               Instantiate(kunai, shootingTarget.position, shootingTarget.rotation);
            numberOfKunai -= 1;
             SoundController.Static.playWeaponThrow();
            }
        }
    }
    void OnCollisionEnter(Collision incoming)
    {
      string  incomingObjName = incoming.collider.name;
      // Any collider whose name contains groundCollider counts as ground; landing ends a jump and
      // allows jumping again, while attack states are left as they are.
      if (incomingObjName.Contains("groundCollider"))
      {
          if (presentPlayerState == playerStates.jump)
          {
              presentPlayerState = playerStates.run;
          }
          canJump = true;
          GetComponent<AudioSource>().volume = 1;
      }
      
    }
    void OnTriggerEnter(Collider incoming)
    {
        // Enemy contact only hurts while running; during a jump or an attack it deals no damage.
        // The 100 damage empties full health, and the player is destroyed 0.1 seconds later.
        if(incoming.name.Contains("Enemy") && presentPlayerState == playerStates.run)
        {
            playerHealthCount -= 100f;
            InGameUiChild.InGameKills = 0;
			Instantiate(deadEffect, transform.position - new Vector3(0,Random.Range(0f,2f),0),transform.rotation);
			Destroy(GameObject.Find("player"));
            Destroy(this.gameObject,0.1f);
            
        }
        // Checked on every trigger contact, so the enemy hit above ends the game in the same call,
        // while health lost to jumps ends it only at the next trigger.
        if(playerHealthCount<=0)
        {
            
            InGameUiChild.GameEnd();
           presentPlayerState = playerStates.dead;
            GetComponent<AudioSource>().Stop();
            Destroy(this.gameObject);
        }
        // Coins are matched by tag and pickups by name; the else chain means one collider gives at
        // most one of these.
        if(incoming.tag.Contains("Coins"))
        {
            InGameUiChild.coins += 1;
    		SoundController.Static.playCoinHit ();
            Destroy(incoming.gameObject);
        }
        else if(incoming.name.Contains("KunaiPickUp"))
        {
            // Adds the stored kunai amount, 2 when no kunaiCount key is saved; shuriken pickups
            // likewise default to 5.
            numberOfKunai=numberOfKunai+PlayerPrefs.GetInt("kunaiCount",2);
            SoundController.Static.playPickUp();
            Destroy(incoming.gameObject);
        
        }
        else if (incoming.name.Contains("ShurikenPickUp"))
        {
            numberOfShuriken=numberOfShuriken+PlayerPrefs.GetInt("shurikenCount",5);
            SoundController.Static.playPickUp();
            Destroy(incoming.gameObject);
        }

    }
    

}

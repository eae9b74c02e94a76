/*
 * Holds the level's central state: player health and mana, the live enemy list that towers and the
 * spawner share, and the tree slots that can be upgraded into towers. Mana regenerates each frame,
 * and enemies that reach this object's trigger cost health. After the last wave, an empty enemy
 * list wins the level. An upgrade needs SetSelectedTree first, called when an EmptySlot is
 * clicked, and then SetSelectedTreeButton, which charges mana and swaps the slot for a tower
 * prefab. OnGUI passes the health and mana ratios to the two bars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	public GameObject[] startingTreeTowers;
	public GameObject[] treeTypesL;
	public GameObject[] treeTypes;
	public AudioClip selectTreeSound;
	
	public GameObject projectile;

	private BarScript healthBarScript;
	private BarScript manaBarScript;

	public bool beatLevel = false;
	public bool lastWave = false;

	public float health;
	public float maxHealth;

	public float currentMana;
	public float maxMana;

	public GameObject damageEffect;

	public GameObject TreeUpgradeEffect1;
	public GameObject TreeUpgradeEffect2;
	public AudioClip upgradeSound;

	public GameObject lostCanvas;
	public GameObject winCanvas;
	public GameObject winLastCanvas;

	/// <summary>
	/// EnemySpawner adds entries; removal happens on death or on reaching this trigger. Readers
	/// skip destroyed entries with null checks.
	/// </summary>
	public ArrayList enemies = new ArrayList();

	private int selectedTree;
	private float checkWon = 0f;

	void Start () {
		healthBarScript = GameObject.FindGameObjectWithTag("HealthBar").GetComponent<BarScript>();
		manaBarScript = GameObject.FindGameObjectWithTag("ManaBar").GetComponent<BarScript>();
		
		healthBarScript.Initialize();
		manaBarScript.Initialize();

		// -1 means no tree is selected, so the first selection has no earlier buttons to hide.
		selectedTree = -1;
		currentMana = 100;
	}

	public void SetSelectedTree(int index) {
		if (selectedTree != -1) {
			// Hiding the previous slot's buttons keeps only one upgrade menu visible.
			if (startingTreeTowers[selectedTree] != null) {
				if (startingTreeTowers[selectedTree].GetComponent<EmptySlot> () != null) {
					startingTreeTowers [selectedTree].GetComponent<EmptySlot> ().DeactivateButtons ();
				}
			}
		}
		selectedTree = index;
		AudioSource.PlayClipAtPoint (selectTreeSound, transform.position);
	}


	/// <summary>
	/// Checks and charges in one step. Index 0 costs 250, index 2 costs 700, and indexes 1 and 3
	/// cost 1000. A true result means the mana is already spent, and any other index returns false
	/// without charging.
	/// </summary>
	private bool CanUpgrade(int index){
		
		if (index == 0) {
			if (currentMana >= 250) {
				currentMana -= 250;
				return true;
			} else {
				return false;
			}
		} else if (index == 2) {
			if (currentMana >= 700) {
				currentMana -= 700;
				return true;
			} else {
				return false;
			}
		} else if (index == 1) {
			if (currentMana >= 1000) {
				currentMana -= 1000;
				return true;
			} else {
				return false;
			}
		} else if (index == 3) {
			if (currentMana >= 1000) {
				currentMana -= 1000;
				return true;
			} else {
				return false;
			}
		} else
			return false;
	}
	
	public void ReturnToMenu () {
		Time.timeScale = 1;
		// Stores level 1 as the selected level before returning to the menu.
		PlayerPrefs.SetInt("SelectedLevel", 1);
		Application.LoadLevel ("MainMenuScene");
	}

	public void GoToNextLevel () {
		Time.timeScale = 1;

		// Only the first two level scenes advance; each goes through PreGameScene with the next
		// level number stored.
		if (Application.loadedLevelName == "GameScene") {
			PlayerPrefs.SetInt("SelectedLevel", 2);
			Application.LoadLevel ("PreGameScene");
		}
		if (Application.loadedLevelName == "GameScene 2") {
			PlayerPrefs.SetInt("SelectedLevel", 3);
			Application.LoadLevel ("PreGameScene");
		}
	}

	public void SetSelectedTreeButton(int index, GameObject emptyTree) {
		// A tree must already be selected, because selectedTree indexes the array.
		if (startingTreeTowers [selectedTree] != null) {
			if (CanUpgrade (index)) {
				GameObject replacedObject;

				// The tower is placed 1.5 units lower on z than the slot it replaces.
				Vector3 position = new Vector3(startingTreeTowers [selectedTree].transform.position.x, startingTreeTowers [selectedTree].transform.position.y, startingTreeTowers [selectedTree].transform.position.z-1.5f);
				
				// The left-facing prefab is used only if the slot faces left and a left variant
				// exists for this index.
				if (emptyTree.GetComponent<EmptySlot> ().facingLeft && treeTypesL[index] != null) {
					replacedObject = (GameObject)Instantiate (treeTypesL [index], position, startingTreeTowers [selectedTree].transform.rotation);
				} else {
					replacedObject = (GameObject)Instantiate (treeTypes [index], position, startingTreeTowers [selectedTree].transform.rotation);
				}
				
				Instantiate (TreeUpgradeEffect1, position, emptyTree.transform.rotation);
				Instantiate (TreeUpgradeEffect2, position, emptyTree.transform.rotation);

				AudioSource.PlayClipAtPoint(upgradeSound, emptyTree.transform.position);

				emptyTree.SetActive (false);
				// The entry now holds the tower, so selecting this index later finds no EmptySlot
				// and hides nothing.
				startingTreeTowers[selectedTree] = replacedObject;

				// Whichever tower component the prefab carries receives this manager so it can
				// read the enemy list.
				if (startingTreeTowers [selectedTree].GetComponent<ShootingTower> () != null) {
					startingTreeTowers [selectedTree].GetComponent<ShootingTower> ().gameManager = this;
				}
				if (startingTreeTowers [selectedTree].GetComponent<FreezeTower> () != null) {
					startingTreeTowers [selectedTree].GetComponent<FreezeTower> ().gameManager = this;
				}
				if (startingTreeTowers [selectedTree].GetComponent<BombTower> () != null) {
					startingTreeTowers [selectedTree].GetComponent<BombTower> ().gameManager = this;
				}
				if (startingTreeTowers [selectedTree].GetComponent<PoisonTower> () != null) {
					startingTreeTowers [selectedTree].GetComponent<PoisonTower>().gameManager = this;
				}
				startingTreeTowers [selectedTree].SetActive (true);
			}
		}
	}

	void OnTriggerEnter (Collider col) {
		if(col.tag == "Enemy"){
			// The enemy costs its strength in health. It is removed from the list before being
			// destroyed so the win check can see the list empty.
			health -= col.gameObject.GetComponent<Enemy>().strength;
			enemies.Remove (col.gameObject);
			Instantiate (damageEffect, col.gameObject.transform.position, col.gameObject.transform.rotation);
			Destroy (col.gameObject);
		}
	}


	void Update () {

		// Regeneration scales with timeScale, not deltaTime: 0.3 per frame at normal speed, or 18
		// a second at 60 fps. A 250 upgrade therefore takes about 14 seconds, and nothing
		// regenerates while paused.
		currentMana = currentMana + (0.3f * Time.timeScale);
		
		if (currentMana >= maxMana) {
			currentMana = maxMana;
		}
		
		if (currentMana <= 0) {
			currentMana = 0;
		}
		
		if (lastWave) {
			// The win condition is checked once a second rather than every frame.
			checkWon += Time.deltaTime;

			if (checkWon > 1) {
				if (enemies.Count == 0) {
					beatLevel = true;
				}
				checkWon = 0f;
			}
		}
		

		// If both hold in the same frame, the win takes priority over the loss.
		if (beatLevel) {			
			if (Application.loadedLevelName != "GameScene 3") {
				winCanvas.SetActive(true);
			} else {
				winLastCanvas.SetActive(true);
			}
		} else if (health <= 0) {
			lostCanvas.SetActive(true);
		}

	}

	void OnGUI() {
		// Example: health 30 of 100 sends 30 percent to the health bar.
		float healthRatio = health/maxHealth;
		float manaRatio = currentMana/maxMana;

		if(healthBarScript != null) {
			healthBarScript.SetPercent(healthRatio*100f);
		}

		if(manaBarScript != null) {
			manaBarScript.SetPercent(manaRatio*100f);
		}
	}
}

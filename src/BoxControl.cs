/*
 * Shows one reward in a clickable box and hands the pickup back to the caller. setData splits an
 * item code into a category and an index, loads that item's sprite from Resources, writes a label
 * with the count, and stores the callback. OnClickItem then, on the first click only, plays the
 * button sound, invokes that callback and fires the Animator's Active trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxControl : MonoBehaviour {
	public Image im_Item;
	public Text tx_Item;
	public OnGetItem onGetItem;
	public AudioControl audioControl;
	/// <summary>
	/// Latched by the first click; nothing in this class clears it, so later clicks do nothing.
	/// </summary>
	private bool bl_Active = false;

	void Start () {
		
	}

	void Update () {
		
	}

	public void setData(int it_ItemIdx, int it_ItemCount, OnGetItem onGetItem) {
		this.onGetItem = onGetItem;
		// The hundreds give the category and the rest the index: 103 gives category 1, index 3.
		// Codes that match no branch leave the sprite and text as they were.
		int item_sort = it_ItemIdx / 100;
		int item_idx = it_ItemIdx % 100;
		switch (item_sort) {
		case 0:
			if (item_idx == 0) {
				im_Item.sprite = Resources.Load ("Images/UIs/Icons/SkinPiece1", typeof(Sprite)) as Sprite;
                tx_Item.text = "스킨 조각 " + it_ItemCount + "개";
			} else if (item_idx == 1) {
				im_Item.sprite = Resources.Load ("Images/UIs/Icons/PVETicket1", typeof(Sprite)) as Sprite;
                tx_Item.text = "경쟁전 티켓 " + it_ItemCount + "개";
            } else if (item_idx == 2) {
				im_Item.sprite = Resources.Load ("Images/UIs/Icons/DevilGold1", typeof(Sprite)) as Sprite;
                tx_Item.text = "마계석 " + it_ItemCount + "개";
            } else if (item_idx == 3) {
				im_Item.sprite = Resources.Load ("Images/UIs/Icons/ReinforceProtect", typeof(Sprite)) as Sprite;
                tx_Item.text = "강화 실패 보호 " + it_ItemCount + "개";
            }
			break;
		case 1:
            im_Item.sprite = Resources.Load(Params.getMaterialPath(item_idx), typeof(Sprite)) as Sprite;
            // Material tiers go in steps of ten, so index 3 is tier 0 and index 25 is tier 2.
            int materialSort = item_idx / 10;
            if (materialSort == 0) {
                tx_Item.text = "일반 재료 " + it_ItemCount + "개";
            }
            else if (materialSort == 1) {
                tx_Item.text = "고급 재료 " + it_ItemCount + "개";
            }
            else if (materialSort == 2) {
                tx_Item.text = "희귀 재료 " + it_ItemCount + "개";
            }
            break;
		case 2:
            // Appends the tens digit, then the units digit, as text: index 5 loads
            // "Images/UIs/Weapon/05".
            im_Item.sprite = Resources.Load("Images/UIs/Weapon/" + item_idx / 10 % 10 + item_idx % 10, typeof(Sprite)) as Sprite;
            tx_Item.text = Params.getShopName((Params.ShopSort)item_idx) + " " + it_ItemCount + "개";
            int weaponSort = item_idx / 10;
            if (weaponSort == 0) {
                tx_Item.text = "일반 무기 " + it_ItemCount + "개";
            }
            else if (weaponSort == 1) {
                tx_Item.text = "고급 무기 " + it_ItemCount + "개";
            }
            else if (weaponSort == 2) {
                tx_Item.text = "희귀 무기 " + it_ItemCount + "개";
            }
            break;
		case 3:
            im_Item.sprite = Resources.Load(Params.getShopPath((Params.ShopSort)item_idx), typeof(Sprite)) as Sprite;
            tx_Item.text = Params.getShopName((Params.ShopSort)item_idx) + " " + it_ItemCount + "개";
            break;
		}
	}

	public void OnClickItem() {
		if (!bl_Active) {
			audioControl.PlayButtonClick ();
			bl_Active = true;
			// Stored by setData, so setData must run before the first click.
			onGetItem ();
			GetComponent<Animator> ().SetTrigger ("Active");
		}
	}

	public delegate void OnGetItem();
}

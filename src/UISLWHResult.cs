/*
 * Fills a round's result panel. Init turns the prize index into multiplier text for the winning
 * group and color, marks the slots the player bet on, passes that text to two result rows and sets
 * the score. GetResultIterm creates rows under the table on first use, and DestroyGameObj removes
 * the rows and then the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISLWHResult : MonoBehaviour
{
	public UILabel UILbl_Score;
	public UITable UITbl_Result;
	public GameObject Obj_iterm;

	private List<UIResultIterm> listIterm = new List<UIResultIterm>();

	public void Init(GameAccounts Accounts, ref byte[] Base, ref long[] CurMyBet, int nScore)
	{
		int index = Accounts.chPriseIndex;

		// Slots form groups of three: index 7 gives group 2 (slots 6, 7 and 8) and color 1 (slots
		// 1, 4, 7 and 10).
		int nIndex = index / 3;
		int nColorIndex = index % 3;
		
		string content = string.Empty;
		if(0 <= Accounts.nAnimalLight)
		{
			for(int j =  0; j < 12; ++j)
			{
				if(j / 3 == nIndex)
				{
					// A positive bet wraps the multiplier in an NGUI color tag, which marks the
					// slots the player bet on.
					if(0 < CurMyBet[j])
					{
						content += "[009cff]*" + Base[j] + "[-] ";
					}
					else
					{
						content += "*" + Base[j] + " ";
					}
				}
			}
		}
		if(0 <= Accounts.nColorLight)
		{
			for(int j =  0; j < 12; ++j)
			{
				if(j % 3 == nColorIndex)
				{
					if(0 < CurMyBet[j])
					{
						content += "[009cff]*" + Base[j] + "[-] ";
					}
					else
					{
						content += "*" + Base[j] + " ";
					}
				}
			}
		}

		// When neither light is set, the listed multipliers are replaced by the prize slot's value
		// times nChunYuBase.
		if(Accounts.nAnimalLight < 0 && Accounts.nColorLight < 0)
		{
			if(0 < CurMyBet[index])
			{
				content = "[009cff]*" + (Base[index] * Accounts.nChunYuBase) + "[-]";
			}
			else
			{
				content = "*" + (Base[index] * Accounts.nChunYuBase);
			}
		}

		int nZXHIndex = Accounts.chZXHIndex;
		string zxh = string.Empty;
		if(0 < CurMyBet[12 + nZXHIndex])
		{
			zxh = "[009cff]*" + Base[12 + nZXHIndex].ToString() + "[-]";
		}
		else
		{
			zxh = "*" + Base[12 + nZXHIndex].ToString();
		}
		SLWHResultIterm zxh_iterm = new SLWHResultIterm(zxh,nZXHIndex, -1,4, -1,-1);

		// One item object serves both rows: row 0 is set up with the chZXHIndex text before the
		// object is refilled for row 1.
		GetResultIterm(0).Init(zxh_iterm);
		zxh_iterm.Init(content, -1, nIndex, nColorIndex, Accounts.nAnimalLight, Accounts.nColorLight);
		GetResultIterm(1).Init(zxh_iterm);

		UILbl_Score.text = nScore.ToString();
	}

	UIResultIterm GetResultIterm(int nIndex)
	{
		// Rows are only ever appended, so indices must be requested in order starting from 0.
		if(nIndex < listIterm.Count)
		{
			return listIterm[nIndex];
		}

		GameObject obj = Instantiate(Obj_iterm) as GameObject;
		obj.transform.parent = UITbl_Result.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		UITbl_Result.repositionNow = true;
		UIResultIterm iterm = obj.GetComponent<UIResultIterm>();
		listIterm.Add(iterm);
		UITbl_Result.Reposition();
		return iterm;
	}

	public void DestroyGameObj()
	{
		for(int i = 0; i < listIterm.Count; ++i)
		{
			GameManager_10905800.Instance.DestroyGameObject(listIterm[i].gameObject);
		}
		listIterm.Clear();
		GameManager_10905800.Instance.DestroyGameObject(gameObject);
	}
}

/*
 * Shows a coin amount with a plus sign, so 5 becomes "+5".
 */
using UnityEngine;

public class fxCoin : MonoBehaviour 
{
	public	UILabel coinLabels;
        

	public void SetCoin(int _Coin)
	{
		coinLabels.text = "+" + _Coin;
	}
}

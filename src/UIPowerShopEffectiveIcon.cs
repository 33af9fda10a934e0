/*
 * Shows at most one of four effectiveness icons: Awake hides them all, and SetStatus turns on only
 * the icon whose value matches, so a value matching none of the four leaves every icon hidden.
 */
using UnityEngine;

public class UIPowerShopEffectiveIcon : MonoBehaviour {

	public GameObject iconUp;
	public GameObject iconDown;
	public GameObject iconNoEffect;
	public GameObject iconNeutral;

	void Awake()
	{
		ResetIcons();
	}

	public void ResetIcons()
	{
		iconUp.SetActive(false);
		iconDown.SetActive(false);
		iconNoEffect.SetActive(false);
		iconNeutral.SetActive(false);
	}

	public void SetStatus(AttackEffectiveness effectiveness)
	{
		iconUp.SetActive(effectiveness == AttackEffectiveness.MoreEffective);
		iconDown.SetActive(effectiveness == AttackEffectiveness.LessEffective);
		iconNoEffect.SetActive(effectiveness == AttackEffectiveness.NoEffect);
		iconNeutral.SetActive(effectiveness == AttackEffectiveness.Normal);
	}
}

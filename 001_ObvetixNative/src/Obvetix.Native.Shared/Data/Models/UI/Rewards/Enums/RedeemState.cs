/*
 * Lists the redemption steps in declaration order: choosing a reward, verifying the phone,
 * verifying the code, then completion.
 */
namespace Obvetix.Native.Data.Models.UI.Rewards;

public enum RedeemState
{
	ChooseReward,
	VerifyPhone,
	VerifyCode,
	Complete
}

using UnityEngine;

// 可被攻击的对象（玩家、僵尸、可破坏物品），僵尸据此计算仇恨选择目标
public class DamagableObject : MonoBehaviour
{
	public bool alive = true;
	// 自身半径，距离从表面算起
	public float selfRadium = 0.5f;
	// 仇恨值 = (累计伤害 + baseHate) * hateCoeff - 距离
	public float baseHate;
	public float hateCoeff = 1f;
	// 优先级高的目标先被攻击
	public int priority;
}

/*
 * Keeps the active buffs in a dictionary for lookup by type and in a list for ordered updates, and
 * changes both together.
 */
using UnityEngine;
using System.Collections.Generic;

// 僵尸身上的buff：同类buff只保留一个，再次添加时以新的替换旧的
public class ZombieBuffManager : MonoBehaviour
{
	private Dictionary<ZombieBuff, ZombieBuffBase> buffSet = new Dictionary<ZombieBuff, ZombieBuffBase>();
	private List<ZombieBuffBase> buffList = new List<ZombieBuffBase>();

	public void AddBuff(ZombieBuffBase buff)
	{
		// The replaced buff's OnBuffEnd runs before the new buff's OnBuffBegin.
		RemoveBuff(buff.buffType);
		buffSet.Add(buff.buffType, buff);
		buffList.Add(buff);
		buff.OnBuffBegin();
	}

	public ZombieBuffBase AddBuff(ZombieBuff buff)
	{
		ZombieBuffBase newBuff = ZombieBuffBase.GetBuffInstance(buff, this);
		if (newBuff != null)
			AddBuff(newBuff);
		return newBuff;
	}

	public void RemoveBuff(ZombieBuff buff)
	{
		ZombieBuffBase old;
		if (buffSet.TryGetValue(buff, out old))
		{
			buffSet.Remove(buff);
			buffList.Remove(old);
			old.OnBuffEnd();
		}
	}

	public void RemoveAll()
	{
		while (buffList.Count > 0)
			RemoveBuff(buffList[0].buffType);
	}

	// 限时的buff（auto）每帧更新，时间到了自己移除
	void Update()
	{
		// Runs backward with a bounds check because OnBuffUpdate may remove its own buff, as
		// StunBuff does, shrinking the list mid-loop.
		for (int i = buffList.Count - 1; i >= 0; i--)
		{
			if (i < buffList.Count && buffList[i].auto)
				buffList[i].OnBuffUpdate();
		}
	}

	// 在僵尸身上挂一个buff特效
	public GameObject AttachFX(string path)
	{
		Object prefab = Resources.Load(path);
		if (!prefab)
			return null;
		GameObject fx = Instantiate(prefab) as GameObject;
		fx.transform.parent = transform;
		// The effect sits one unit above the zombie's origin.
		fx.transform.localPosition = new Vector3(0, 1, 0);
		return fx;
	}
}

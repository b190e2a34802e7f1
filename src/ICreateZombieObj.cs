/*
 * Contract for building a zombie GameObject from a zombie type id.
 */
using UnityEngine;

public interface ICreateZombieObj
{
	GameObject InstantiateNewZombie(int zombieTypeID);
}

/*
 * Singleton type with no members of its own.
 */
using UnityEngine;
using UnityTest;

public class Managers : SingletonScript<Managers> {
	
}

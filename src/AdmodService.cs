/*
 * Abstract subclass of AdsService that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class AdmodService : AdsService
{
}

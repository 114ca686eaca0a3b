/*
 * Serializable float-carrying UnityEvent, so the inspector can wire float callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UnityEventFloat : UnityEvent<float> { }

/*
 * A ManagerSingleton for quality of service that adds no members of its own.
 */
using GameFramework;
using UnityEngine;

public class QualityOfServiceManager : ManagerSingleton<QualityOfServiceManager>
{}

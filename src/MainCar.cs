/*
 * Holds a car's movement settings as plain properties with no behavior: moving and acceleration
 * flags, move speed 20 and turn speed 40 by default, and an animation speed.
 */
using UnityEngine;

public class MainCar : MonoBehaviour
{
    private bool _isMoving;
    private bool _isAcceleration;

    private float _moveSpeed = 20;
    private float _turnSpeed = 40;
    private float _animationSpeed;

    public bool isMoving
    {
        get => _isMoving;
        set => _isMoving = value;
    }

    public bool isAcceleration
    {
        get => _isAcceleration;
        set => _isAcceleration = value;
    }

    /// <summary>
    /// Derived from the flag: 4 while accelerating, otherwise 2.
    /// </summary>
    public float accelerationSpeed => _isAcceleration ? 4 : 2;

    public float moveSpeed
    {
        get => _moveSpeed;
        set => _moveSpeed = value;
    }

    public float turnSpeed
    {
        get => _turnSpeed;
        set => _turnSpeed = value;
    }

    public float animationSpeed
    {
        get => _animationSpeed;
        set => _animationSpeed = value;
    }
}

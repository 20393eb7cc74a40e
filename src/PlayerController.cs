/*
 * Holds a MainCar reference and private axis fields; its LateUpdate body is empty.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public MainCar player;

    private float _moveAxis;
    private float _moveFAxis;
    private float _moveBAxis;
    private float _turnAxis;
    private Vector3 _moveDic;


    void LateUpdate()
    {

    }
}

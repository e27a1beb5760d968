/*
 * Drives layered FieldMover scroll speeds from one speed value, and SetMoveSpeed relies on the
 * cloud base speeds that Awake records before it zeroes all motion.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxController : MonoBehaviour
{
    public FieldMover _ground;
    public List<FieldMover> _topBackgrounds;
    public List<FieldMover> _clouds;
    public static ParallaxController main;
    public Dictionary<FieldMover,float > basicValues = new Dictionary<FieldMover, float>();

    void Awake()
    {
        main = this;
        foreach (var fm in _clouds)
        {
            basicValues.Add(fm,fm.speed);
        }
        SetMoveSpeed(0);
    }

    public void SetMoveSpeed(float speed)
    {
        _ground.speed = speed * 5;
        foreach (var fieldMover in _topBackgrounds)
        {
            fieldMover.speed = speed * fieldMover.koeff;
        }
        foreach (var fieldMover in _clouds)
        {
            // Clouds keep their recorded base speed, so with base 0.5, koeff 0.2 and speed 3 they
            // move at 1.1, and they still drift when the speed is 0.
            fieldMover.speed = basicValues[fieldMover] + speed*fieldMover.koeff;
        }
    }
}

/*
 * Spins the object each frame around the axis named by rotateAngle ("x", "y" or "z"); any other
 * value leaves it still.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{

    public string rotateAngle;
    public int rotateSpeed;
    
    void Update()
    {
        // rotateSpeed is in degrees per second, so 90 turns the object a quarter circle each
        // second.
        switch (rotateAngle)
        {
            case "x":
                transform.Rotate(rotateSpeed * Time.deltaTime, 0f, 0f);
            break;
            
            case "y":
                transform.Rotate(0f, rotateSpeed * Time.deltaTime, 0f);
            break;
            
            case "z":
                transform.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
            break;
        }
    }
}

/*
 * Returns a plus b when a is positive and a minus b otherwise, so Add(3,1) is 4 and Add(-3,1) is
 * -4.
 */
using UnityEngine;

public class Maths {
    public static float Add(float a,float b) {
        if(a > 0)
            return a + b;
        else
            return a - b;
    }
}

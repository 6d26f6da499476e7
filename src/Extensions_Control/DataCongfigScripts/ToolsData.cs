/*
 * Holds one tool's name and five float values: precision, stability, strength, probability and
 * prize. The parameterless constructor sets only the name to "Test" and leaves every number at
 * zero.
 */
using UnityEngine;

public class ToolData
{
    //Module data
    public string objectName;
	
    public float precision;
    public float stability;
    public float strength;
	
    public float probability;
    public float prize;
	
    public ToolData() {
	
        this.objectName = "Test";
    }
	
    public ToolData(string objectName_, float precision_, float stability_, float strength_, float probability_, float prize_) {
	
        this.objectName = objectName_;
        this.precision = precision_;
        this.stability = stability_;
        this.strength = strength_;
        this.probability = probability_;
        this.prize = prize_;
    }
}

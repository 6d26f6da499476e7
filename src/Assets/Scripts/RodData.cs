/*
 * Plain holder for a rod's name and four stats. The parameterless constructor sets only the name,
 * so every stat stays zero.
 */
using UnityEngine;

public class RodData {

 
    public string name;
    public float precision;
    public float stability;
    public float strength;
    public float probability;


    public RodData(){
	 name = "Test";
    }
	public RodData (string name_, float precision_, float stability_, float strength_, float probability_){
        name        = name_;
        precision   = precision_;
		stability   = stability_;
		strength    = strength_;
		probability = probability_;
	}
}

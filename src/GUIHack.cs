using UnityEngine;

public class GUIHack : MonoBehaviour {
	
    public GUIStyle customStyle;   
    
    
    void OnGUI() {
        
        
       // make a empty button
       // it is tinyTinyAlmost invisible but still a clickable button that sucks 
       
        
        if (GUI.Button(new Rect(1, 1, 0, 0), ".", customStyle)) {
            
        }
   }
	
}

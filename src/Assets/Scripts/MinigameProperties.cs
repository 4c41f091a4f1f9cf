/*
 * Holds per-minigame settings on the object tagged MGProperties. CharacterMove reads jump and
 * sprint from it in Start to decide whether those inputs work.
 */
using UnityEngine;

public class MinigameProperties : MonoBehaviour {

    public bool jump;
    public bool sprint;
    public float x_transport;
    public float y_transport;
    public float z_transport;
    public float x_upper_limit;
    public float y_upper_limit;
    public float z_upper_limit;
    public float x_lower_limit;
    public float y_lower_limit;
    public float z_lower_limit;
    public bool is_x_upper_limit;
    public bool is_y_upper_limit;
    public bool is_z_upper_limit;
    public bool is_x_lower_limit;
    public bool is_y_lower_limit;
    public bool is_z_lower_limit;
    public bool return_original_position;

}

/*
 * Marks a target object with one of three rings, each of which pulses in scale forever. Catch
 * shows the orange ring, Hit shows blue or red, and End hides all three. While a target is set,
 * Update spins the blue and orange rings and keeps the ring over the target's x and y at a fixed
 * depth.
 */
using UnityEngine;

public class TargetRing : MonoBehaviour
{
    public GameObject ring_Bule;

    public GameObject ring_Orange;

    public GameObject ring_Red;

    /// <summary>
    /// While null, Update neither rotates nor moves the ring.
    /// </summary>
    private GameObject target;

    /// <summary>
    /// Rotation angle in degrees, kept below 360 by Update.
    /// </summary>
    private float rot;

    private Vector3 pos;

    /// <summary>
    /// Degrees per second; zero stops the spin but the ring still follows its target.
    /// </summary>
    public float speed = 100f;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    private void Start()
    {
        // リング拡縮
        iTween.ScaleTo(this.ring_Bule, iTween.Hash(
                                                "name", "Scaling",
                                                "scale", new Vector3(2.5f, 2.5f, 2.5f),
                                                "includechildren", true,
                                                "time", 0.65f,
                                                "easetype", iTween.EaseType.linear,
                                                "looptype", iTween.LoopType.pingPong
                            )
                        );

        iTween.ScaleTo(this.ring_Orange, iTween.Hash(
                                                "name", "Scaling",
                                                "scale", new Vector3(2.5f, 2.5f, 2.5f),
                                                "includechildren", true,
                                                "time", 0.65f,
                                                "easetype", iTween.EaseType.linear,
                                                "looptype", iTween.LoopType.pingPong
                            )
                        );

        iTween.ScaleTo(this.ring_Red, iTween.Hash(
                                                "name", "Scaling",
                                                "scale", new Vector3(2.5f, 2.5f, 2.5f),
                                                "includechildren", true,
                                                "time", 0.65f,
                                                "easetype", iTween.EaseType.linear,
                                                "looptype", iTween.LoopType.pingPong
                            )
                        );
    }

    private void Update()
    {
        if (this.target != null)
        {
            if (this.speed != 0.0f)
            {
                // The orange ring copies the blue ring's rotation, and the red ring is never
                // rotated. Example: at speed 100 and a 0.02 s frame, rot grows by 2 degrees.
                this.ring_Bule.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -this.rot);
                this.ring_Orange.transform.rotation = this.ring_Bule.transform.rotation;
                this.rot += Time.deltaTime * this.speed;
                // Wraps the angle, so 359 + 2 = 361 becomes 1.
                if (this.rot >= 360.0f) { this.rot = this.rot - 360.0f; }
            }

            this.pos.x = this.target.gameObject.transform.position.x;
            this.pos.y = this.target.gameObject.transform.position.y;
            // Depth is fixed at 500 whatever the target's own z is.
            this.pos.z = 500.0f;
            this.transform.position = this.pos;
        }
    }

    public void Catch(GameObject _obj)
    {
        // The rings are reset only for a new target or when orange is hidden, so repeated Catch
        // calls on the same target change nothing.
        if ((this.target != _obj) || (!(this.ring_Orange).renderer.enabled))
        {
            this.ring_Bule.renderer.enabled = false;
            this.ring_Orange.renderer.enabled = true;
            this.ring_Red.renderer.enabled = false;
            this.target = _obj;
        }
    }

    public void Hit(GameObject _obj, bool _change)
    {
        // _change true shows blue and false shows red; orange is always hidden.
        this.ring_Bule.renderer.enabled = _change;
        this.ring_Orange.renderer.enabled = false;
        this.ring_Red.renderer.enabled = !_change;
        this.target = _obj;
        // Detached from any parent so only Update positions it from now on.
        this.transform.parent = null;
    }

    /// <summary>
    /// Hides all three rings and drops the target, so Update stops moving the ring and leaves it
    /// where it is.
    /// </summary>
    public void End()
    {
        this.ring_Bule.renderer.enabled = false;
        this.ring_Orange.renderer.enabled = false;
        this.ring_Red.renderer.enabled = false;
        this.target = null;
        this.transform.parent = null;
    }
}

// Stand-in for the iTween tweening library (global class iTween): a tween is an iTween
// component on its target that advances each frame and reports through SendMessage:
// "onupdate" gets the current value (float), "oncomplete" is sent when it ends.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only five ease types are defined in this stub; the library defines many more.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeInOutCubic,
        easeInOutCirc,
        easeOutBack
    }

    private enum Kind { Value, MoveTo, MoveBy, ScaleTo }

    // Runtime state only: a copy made by Instantiate is not configured and removes itself.
    private bool configured;
    private bool stopped;
    private bool started;
    private Kind kind;
    private Hashtable args;
    private string tweenName;
    /// <summary>
    /// A tween given no easetype runs linear here, whereas the library's default ease type is
    /// easeOutExpo.
    /// </summary>
    private EaseType easeType = EaseType.linear;
    private float duration;
    private float delay;
    private float elapsed;
    private float lastEased;
    private bool isLocal;
    private float fromValue, toValue;
    private Vector3 fromVector, toVector;

    // ---- launching ----

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        // As in the library, "from" and "to" of different types start no tween.
        if (args["from"].GetType() != args["to"].GetType())
        {
            Debug.LogError("iTween: ValueTo 'from' and 'to' must be of one type");
            return;
        }
        Launch(target, args, Kind.Value);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveTo);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, Hash("position", position, "time", time), Kind.MoveTo);
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), Kind.MoveBy);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleTo);
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null) return;
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.tweenName = args["name"] as string;
        tween.isLocal = args.ContainsKey("islocal") && System.Convert.ToBoolean(args["islocal"]);
        tween.delay = args.ContainsKey("delay") ? ToFloat(args["delay"]) : 0f;
        object ease = args["easetype"];
        if (ease is EaseType) tween.easeType = (EaseType)ease;
        else if (ease is string) tween.easeType = (EaseType)System.Enum.Parse(typeof(EaseType), (string)ease, true);
        tween.configured = true;
    }

    // ---- stopping ----

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Halt();
    }

    public static void StopByName(GameObject target, string name)
    {
        if (target == null) return;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.tweenName == name) tween.Halt();
        }
    }

    private void Halt()
    {
        if (stopped) return;
        stopped = true;
        Destroy(this);
    }

    // ---- running ----

    private void Update()
    {
        if (stopped) return;
        if (!configured)
        {
            Halt();
            return;
        }

        float dt = Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0.00001f) return;
            dt = Mathf.Max(0f, -delay);
            delay = 0f;
        }
        if (!started)
        {
            started = true;
            Begin();
        }

        elapsed += dt;
        bool done = elapsed >= duration - 0.00001f;
        float eased = done ? 1f : Ease(easeType, elapsed / duration);
        Apply(eased, done);
        lastEased = eased;

        if (done)
        {
            stopped = true;
            Destroy(this);
            Complete();
        }
    }

    // Start values are taken when the tween begins (after its delay).
    private void Begin()
    {
        float distance = 0f;
        switch (kind)
        {
            case Kind.Value:
                fromValue = ToFloat(args["from"]);
                toValue = ToFloat(args["to"]);
                distance = Mathf.Abs(toValue - fromValue);
                break;
            case Kind.MoveTo:
                fromVector = isLocal ? transform.localPosition : transform.position;
                toVector = TargetVector(fromVector, "position");
                distance = (toVector - fromVector).magnitude;
                break;
            case Kind.MoveBy:
                toVector = args.ContainsKey("amount") ? (Vector3)args["amount"] : TargetVector(Vector3.zero, "amount");
                distance = toVector.magnitude;
                break;
            case Kind.ScaleTo:
                fromVector = transform.localScale;
                toVector = TargetVector(fromVector, "scale");
                distance = (toVector - fromVector).magnitude;
                break;
        }

        if (args.ContainsKey("time")) duration = ToFloat(args["time"]);
        else if (args.ContainsKey("speed")) duration = distance / ToFloat(args["speed"]);
        else duration = 1f;
        if (duration < 0f) duration = 0f;
    }

    // A full vector under `key`, or x/y/z values replacing those of `current`.
    private Vector3 TargetVector(Vector3 current, string key)
    {
        if (args.ContainsKey(key)) return (Vector3)args[key];
        Vector3 result = current;
        if (args.ContainsKey("x")) result.x = ToFloat(args["x"]);
        if (args.ContainsKey("y")) result.y = ToFloat(args["y"]);
        if (args.ContainsKey("z")) result.z = ToFloat(args["z"]);
        return result;
    }

    private void Apply(float eased, bool done)
    {
        switch (kind)
        {
            case Kind.Value:
                float value = done ? toValue : fromValue + (toValue - fromValue) * eased;
                if (args["onupdate"] is string)
                {
                    GameObject receiver = args["onupdatetarget"] as GameObject ?? gameObject;
                    receiver.SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
                }
                break;
            case Kind.MoveTo:
                Vector3 position = done ? toVector : LerpUnclamped(fromVector, toVector, eased);
                if (isLocal) transform.localPosition = position;
                else transform.position = position;
                break;
            case Kind.MoveBy:
                transform.Translate(toVector * (eased - lastEased));
                break;
            case Kind.ScaleTo:
                transform.localScale = done ? toVector : LerpUnclamped(fromVector, toVector, eased);
                break;
        }
    }

    private void Complete()
    {
        if (!(args["oncomplete"] is string)) return;
        GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
        if (receiver == null) return;
        receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    // ---- helpers ----

    private static float ToFloat(object value)
    {
        return System.Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeInOutCubic:
                if (t < 0.5f) return 4f * t * t * t;
                float c = -2f * t + 2f;
                return 1f - c * c * c / 2f;
            case EaseType.easeInOutCirc:
                if (t < 0.5f) return (1f - System.MathF.Sqrt(1f - 4f * t * t)) / 2f;
                float d = -2f * t + 2f;
                return (System.MathF.Sqrt(1f - d * d) + 1f) / 2f;
            case EaseType.easeOutBack:
                const float s = 1.70158f;
                float u = t - 1f;
                return 1f + (s + 1f) * u * u * u + s * u * u;
            default:
                return t;
        }
    }
}

// Stand-in for the FingerGestures plugin (plugin not available here): a swipe recogniser over Input's touches.
using System;
using System.Collections.Generic;
using UnityEngine;

// Put on the GameObject that handles swipes: when a touch that began on screen ends at least
// MinDistance pixels away, it sends OnSwipe(SwipeGesture) to its own GameObject, the direction
// being the nearest of eight (45 degree sectors).
public class FingerGestures : MonoBehaviour
{
    public const float MinDistance = 50f;

    [Flags]
    public enum SwipeDirection
    {
        Right = 1 << 0,
        Left = 1 << 1,
        Up = 1 << 2,
        Down = 1 << 3,
        UpperLeftDiagonal = 1 << 4,
        UpperRightDiagonal = 1 << 5,
        LowerRightDiagonal = 1 << 6,
        LowerLeftDiagonal = 1 << 7
    }

    // Counter-clockwise from the right, one per 45 degree sector.
    private static readonly SwipeDirection[] Sectors =
    {
        SwipeDirection.Right, SwipeDirection.UpperRightDiagonal, SwipeDirection.Up, SwipeDirection.UpperLeftDiagonal,
        SwipeDirection.Left, SwipeDirection.LowerLeftDiagonal, SwipeDirection.Down, SwipeDirection.LowerRightDiagonal
    };

    private readonly Dictionary<int, Vector2> starts = new Dictionary<int, Vector2>();

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector2 start;
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    starts[touch.fingerId] = touch.position;
                    break;
                case TouchPhase.Ended:
                    if (starts.TryGetValue(touch.fingerId, out start))
                    {
                        starts.Remove(touch.fingerId);
                        Recognise(touch.position - start);
                    }
                    break;
                case TouchPhase.Canceled:
                    starts.Remove(touch.fingerId);
                    break;
            }
        }
    }

    private void Recognise(Vector2 move)
    {
        if (move.magnitude < MinDistance)
        {
            return;
        }
        double angle = Math.Atan2(move.y, move.x) * 180.0 / Math.PI;
        int sector = ((int)Math.Round(angle / 45.0) % 8 + 8) % 8;
        gameObject.SendMessage("OnSwipe", new SwipeGesture(Sectors[sector]));
    }
}

public class SwipeGesture
{
    public SwipeGesture(FingerGestures.SwipeDirection direction)
    {
        Direction = direction;
    }

    public FingerGestures.SwipeDirection Direction { get; private set; }
}

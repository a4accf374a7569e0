/*
 * Mutable record for one build step: each Assign method sets a type code (1, 2 or 3) plus its own
 * fields, leaves the other fields as they were, and returns the same instance for chaining.
 */
using UnityEngine;

public class BuildCommand {
    public int type;
    public float radius;
    public float angle1, angle2;
    public float radius1, radius2, angle;
    public Vector2 point1, point2;

    public BuildCommand AssignLerp(float radius_, float angle1_, float angle2_) {
        type = 1;
        radius = radius_;
        angle1 = angle1_;
        angle2 = angle2_;
        return this;
    }

    public BuildCommand AssignBlock(float radius1_, float radius2_, float angle_) {
        type = 2;
        radius1 = radius1_;
        radius2 = radius2_;
        angle = angle_;
        return this;
    }

    public BuildCommand AssignSegment(Vector2 point1_, Vector2 point2_) {
        type = 3;
        point1 = point1_;
        point2 = point2_;
        return this;
    }

    /// <summary>
    /// Uses type 3 like AssignSegment but swaps x and y of both points, so (1, 2) is stored as (2,
    /// 1).
    /// </summary>
    public BuildCommand AssignRSegment(Vector2 point1_, Vector2 point2_) {
        type = 3;
        point1 = new Vector2(point1_.y, point1_.x);
        point2 = new Vector2(point2_.y, point2_.x);
        return this;
    }
}

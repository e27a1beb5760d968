// The runner's lane (Game.position): the top lane (hanging from the ceiling, flipped) or the bottom one.
public enum GameObjectPosition {
    Top,
    Bottom
}

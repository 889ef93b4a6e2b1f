internal class EmptyHelper {
}

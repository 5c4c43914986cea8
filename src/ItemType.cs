// Store page where an item is shown.
public enum ItemType {
	Bed,
	LivingRoom,
	Kitchen,
	Bathroom,
	Others
}

namespace funnyfunctions {
}

1	100	100	16	16	1	Tower	T01	0	0	9	-16777216	0	Tower	塔	Tower	1 Main St	0223456789		www.tower.example	tower@example.com		A tall tower	Sights
3	600	500	16	16	1	Museum	M03	0	12	9	-16777216	0	Guide.mff	博物館	Museum	3 Hill Rd	0229876543						Sights

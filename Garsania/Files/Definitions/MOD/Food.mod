tIgE
Ara h 2
Ara h 8
Gly m 4
Cor a 1
Cor a 9
Jug r 1
Pru p 3
Mal d 1
Api g 1
Tri a 19
Ses i 1
Gal d 1
Bos d 6
Bos d 8
Gad c 1
Pen m 1
